/*
 * Delegate type with the same sender and PropertyChangedEventArgs shape as property-change
 * handlers.
 */
using System.ComponentModel;

namespace arinc429.Helpers
{
    public delegate void collection_onchanged(object sender, PropertyChangedEventArgs e);
}
