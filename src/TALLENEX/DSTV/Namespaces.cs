// Two files of the first commit import a DSTV namespace without using any type from it
// (ChopExtendTool.cs and CopeLibrary.Rathole.I.cs import DSTV; DstvProperties.cs imports
// TALLENEX.Applications.Cam.Dstv). They are declared here so that those imports resolve.

namespace DSTV
{
}

namespace TALLENEX.Applications.Cam.Dstv
{
}
