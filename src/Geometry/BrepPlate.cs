/*
 * Pairs a solid built for one face of a piece with the face type it came from. Both values are set
 * once in the constructor and are only read afterwards.
 */
namespace TALLENEX.Applications.Cam.Geometry
{
    using TALLENEX.Shared.Geometry.SolidModel;

    public class BrepPlate
    {
        private BrepSolid mSolid;
        private FaceType mFaceType = FaceType.Unknown;

        public BrepPlate(BrepSolid solid, FaceType faceType)
        {
            this.mSolid = solid;
            this.mFaceType = faceType;
        }

        public BrepSolid BrepSolid
        {
            get
            {
                return this.mSolid;
            }
        }

        public FaceType FaceType
        {
            get
            {
                return this.mFaceType;
            }
        }
    }
}
