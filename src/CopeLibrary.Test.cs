/*
 * Declares the "Test" identifier with build, get and set hooks that do nothing; the bounds hook
 * reports zero for both minimum and maximum.
 */
namespace TALLENEX.Applications.Cam
{
	public partial class CopeLibrary
	{
		public static string IDTest { get { return "Test"; } }

		private void BuildTestLibrary()
		{
			Build_Test();
		}

		private void Delegate_TestGetVariableBounds(CopeVariable var, out double min, out double max)
		{
			min = max = 0;
		}

		public void DelegateSet_Test(CopeVariable var)
		{
		}

		public void DelegateGet_Test(CopeVariable var)
		{
		}

		private void Build_Test()
		{
		}
	}
}
