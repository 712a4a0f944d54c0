/*
 * Delegate signatures for getting, setting and bounding a CopeVariable; the bounds delegate passes
 * min and max back through ref.
 */
using System.Windows.Forms;

namespace TALLENEX.Applications.Cam
{
    public delegate bool DelegateVariableBounds(CopeVariable var, ref double min, ref double max);
    public delegate void DelegateVariableGet(CopeVariable var);
    public delegate void DelegateVariableSet(CopeVariable var);
}
