/*
 * Holds one piece of text placed on a scribe part: its content, height, rotation angle, selection
 * flag, rendered size and a position in the profile coordinates of the owning face. The face and
 * the global position are not stored here; they are read through the parent ScribePart, then its
 * ParentScribe, then its ParentPiece, so that chain must be set before either is used. The
 * property grid shows Name, Height and Angle in that order and hides everything else. Clone makes
 * a re-parented copy for a new ScribePart, while CopyFrom overwrites only the editable values of
 * an existing instance.
 */
using System;
using System.ComponentModel;

using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Graphics3D;
using TALLENEX.Shared.StruCad;
using TALLENEX.DSTV;


using TALLENEX.Shared.Utility;
using DD = TALLENEX.Shared.Utility.DrawingHandler;
using TALLENEX.Applications.Cam.Controls;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// A class representing ScribeText.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class ScribeText : IUnitsProvider
    {
        private bool mSelected = false;
        private Vector2 mPosition = new Vector2();
        /// <summary>
        /// Set only by the constructor and by Clone; Face and GetGlobalPosition dereference it, so
        /// a null parent makes both throw.
        /// </summary>
        private ScribePart mParent = null;

        private string mName = String.Empty;
        /// <summary>
        /// Initial text height before any edit is 8.
        /// </summary>
        private double mHeight = 8;
        private double mAngle = 0;

        /// <summary>
        /// Starts at zero and changes only through RenderedSize; Clone carries it over but CopyFrom
        /// does not.
        /// </summary>
        private Vector2 mRenderedSize = Vector2.Zero;

        #region Basic Properties
        [LocalizedDisplayName("TextContentCaption")]
        [LocalizedCategory("TextPropertiesCaption")]
        [LocalizedDescription("TextContentDescriptionCaption")]
        [ReadOnly(false)]
        [PropertyOrder(1)]
        public string Name { get { return mName; } set { mName = value; } }

        [LocalizedDisplayName("TextSizeCaption")]
        [LocalizedCategory("TextPropertiesCaption")]
        [LocalizedDescription("TextSizeDescriptionCaption")]
        [ReadOnly(false)]
        [TypeConverter(typeof(CustomDoubleConverter))]
        [PropertyOrder(2)]
        public double Height { get { return mHeight; } set { mHeight = value; } }

        [LocalizedDisplayName("TextRotationAngleCaption")]
        [LocalizedCategory("TextPropertiesCaption")]
        [LocalizedDescription("TextRotationAngleDescriptionCaption")]
        [ReadOnly(false)]
        [TypeConverter(typeof(CustomDoubleConverter))]
        [PropertyOrder(3)]
        public double Angle { get { return mAngle; } set { mAngle = value; } }

        [Browsable(false)]
        public bool IsMovable { get { return true; } }

        [Browsable(false)]
        public bool Selected { get { return mSelected; } set { mSelected = value; } }

        [Browsable(false)]
        public Vector2 Position { get { return mPosition; } set { mPosition = value; } }

        [Browsable(false)]
        public Vector2 RenderedSize { get { return mRenderedSize; } set { mRenderedSize = value; } }

        /// <summary>
        /// Read from the parent on every access, so re-parenting text through Clone changes the
        /// face it reports.
        /// </summary>
        [Browsable(false)]
        public FaceType Face { get { return mParent.ParentScribe.Face; } }
        #endregion

        #region IUnitsProvider Members

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UnitsOfMeasurement Units { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UnitsOfMass UnitsOfMass { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UnitsOfArea UnitsOfArea { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UnitsOfVolume UnitsOfVolume { get; set; }

        /// <summary>
        /// Has no setter and always returns the default enum value.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UnitsOfNthPower UnitsOfNthPower { get { return default(UnitsOfNthPower); } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ImperialPrecision { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InchDisplayStyle InchesDisplayStyle { get; set; }

        #endregion

        public ScribeText(ScribePart parent)
        {
            this.mParent = parent;
        }

        #region Miscellaneous Methods

        public Vector2 GetGlobalPosition()
        {
            // Position is local to Face; the piece maps it into global coordinates for that face.
            return mParent.ParentScribe.ParentPiece.ConvertProfilePointToGlobalPoint(Face, Position);
        }

        internal ScribeText Clone(ScribePart newParent)
        {
            // A memberwise copy also carries the unit settings, rendered size and selection state.
            ScribeText shallowCopy = (ScribeText)this.MemberwiseClone();
            // Without this the clone would still resolve Face and global position through the
            // source's parent.
            shallowCopy.mParent = newParent;

            return shallowCopy;
        }

        public void CopyFrom(ScribeText otherScribeText)
        {
            // Copies exactly five values; the parent, rendered size and unit settings of this
            // instance stay as they were.
            Name = otherScribeText.Name;
            Position = otherScribeText.Position;
            Selected = otherScribeText.Selected;
            Height = otherScribeText.Height;
            Angle = otherScribeText.Angle;
        }
        #endregion
    }
}
