// The first commit imports these parts of the piece library (PieceView.OutputProfiles.cs, CamPropertiesControl.cs)
// without using any type from them; they are declared here so that those imports resolve.

namespace TALLENEX.StruCam.Export
{
}

namespace TALLENEX.StruCam.DSTV
{
}

namespace TALLENEX.StruCam.Utility
{
}

namespace TALLENEX.StruCam.Configurations
{
}
