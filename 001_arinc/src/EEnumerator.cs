/*
 * Steps through a list of Equipment for the non-generic IEnumerator, with MoveNext advancing an
 * index that Current reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace arinc{
    public class EEnumerator: IEnumerator{
        private int Cursor;
        private List<Equipment> _lEquipments = new List<Equipment>();

        public EEnumerator(List<Equipment> equipments)
        {
            _lEquipments = equipments;
            // Minus one sits before the first item, so Current throws until MoveNext runs.
            Cursor = -1;
        }

        void IEnumerator.Reset()
        {
            Cursor = -1;
        }
        bool IEnumerator.MoveNext()
        {
            // Stops at Count: two items give true, true, then false on each later call.
            if (Cursor < _lEquipments.Count)
            {
                Cursor = Cursor + 1;
            }
            return (Cursor != _lEquipments.Count);
        }

        object IEnumerator.Current
        {
            get
            {
                if (Cursor < 0 || Cursor == _lEquipments.Count)
                {
                    throw new InvalidOperationException();
                }
                return _lEquipments[Cursor];
            }
        }
    }
}
