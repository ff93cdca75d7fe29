using System.Collections;
using System.Collections.Generic;

namespace arinc
{
    /// <summary>
    /// Collection of Labels known by the ARINC database
    /// </summary>
    public partial class LabelCollection : ICollection
    {
        /// <summary>
        /// This empty list is replaced in the constructor.
        /// </summary>
        List<Label> _lLabels = new List<Label>();
        int Ct;
        /// <summary>
        /// Creates a LabelList object
        /// </summary>
        public LabelCollection()
        {
            _lLabels = GetLabelCollection();
            // The count is taken once here, so it must be updated whenever the label list changes
            // afterwards.
            Ct = _lLabels.Count;
        }
    }
}
