/*
 * Builds a new hole view from an existing hole: it copies that hole's face, type, sizes, position,
 * units and precision, then adds property-grid settings for laying out a series of holes. Those
 * settings are two lists of centre spacings, one along X and one along Y, and a switch that puts
 * the holes on the centreline of the face. Turning that switch on sets the Y position from the
 * piece's section depth or width. It also changes the ReadOnly attribute of PositionY, which locks
 * that property in the grid while the switch is on and unlocks it when it is off.
 */
using System;
using System.ComponentModel;
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Shared.StruCad;

namespace TALLENEX.Applications.Cam.Drawing
{
    /// <summary>
    /// The CreateHoleView object allows the user to create multiple holes to be placed along common lines
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class CreateHoleView : HoleView
    {
        /// <summary>
        /// Backing field for CentreY; its value is also written into the ReadOnly flag of
        /// PositionY.
        /// </summary>
        Boolean m_bCentreY;
        /// <summary>
        /// The control that owns the piece; CentreY reads the section dimensions from it.
        /// </summary>
        TALLENEX.Applications.Cam.Controls.CamControl mCamControl;
        PitchList m_HoleCentresInX;
        PitchList m_HoleCentresInY;

        /// <summary>
        /// Interface function to create a CreateHoleView class object
        /// </summary>
        /// <param name="camControl">Cam control where hole will be shown</param>
        /// <param name="hole">Hole to be used as a template</param>
        public CreateHoleView(TALLENEX.Applications.Cam.Controls.CamControl camControl, HoleView hole)
            : base(camControl.PieceView, hole.Face, hole.HoleType, hole.Diameter, hole.Position, hole.SlotLength, hole.SlotHeight, hole.SlotAngleRadians, hole.Depth, hole.HeadDiameter, hole.CountersunkBored)
        {
            // Must be stored before CentreY is assigned below, because the CentreY setter reads
            // the section through this control.
            this.mCamControl = camControl;
            this.Units = hole.Units;
            this.ImperialPrecision = hole.ImperialPrecision;

            // Runs the full setter rather than only setting the field, so PositionY is left
            // editable for the new hole.
            this.CentreY = false;
            // Both spacing lists start empty for each new view.
            this.m_HoleCentresInX = new PitchList();
            this.m_HoleCentresInY = new PitchList();
        }

        /// <summary>
        /// Assigns the distance between holes in x-direction for the new series of holes
        /// </summary>
        [StandardRoundHole(true)]
        [StandardSquareHole(true)]
        [CountersunkHole(true)]
        [BlindHole(true)]
        [SlotRound(true)]
        [SlotSquare(true)]
        [LocalizedDisplayName("HoleCentresInXCaption")]
        [LocalizedCategory("HoleArrayPropertiesCaption")]
        [LocalizedDescription("HoleCentresInXDescriptionCaption")]
        [TypeConverter(typeof(PitchListConverter))]
        [Editor(typeof(PitchListEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [ReadOnly(false)]
        [PropertyOrder(1)]
        public PitchList HoleCentresInX
        {
            get { return m_HoleCentresInX; }
            set { m_HoleCentresInX = value; }
        }
        /// <summary>
        /// Assigns the distance between holes in y-direction for the new series of holes
        /// </summary>
        [StandardRoundHole(true)]
        [StandardSquareHole(true)]
        [CountersunkHole(true)]
        [BlindHole(true)]
        [SlotRound(true)]
        [SlotSquare(true)]
        [LocalizedDisplayName("HoleCentresInYCaption")]
        [LocalizedCategory("HoleArrayPropertiesCaption")]
        [LocalizedDescription("HoleCentresInYDescriptionCaption")]
        [TypeConverter(typeof(PitchListConverter))]
        [Editor(typeof(PitchListEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [PropertyOrder(3)]
        [ReadOnly(false)]
        public PitchList HoleCentresInY
        {
            get { return m_HoleCentresInY; }
            set { m_HoleCentresInY = value; }
        }


        /// <summary>
        /// Holes are in centreline of the web or flanges - do not enter anything
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [StandardRoundHole(true)]
        [StandardSquareHole(true)]
        [CountersunkHole(true)]
        [BlindHole(true)]
        [SlotRound(true)]
        [SlotSquare(true)]
        [LocalizedDisplayName("CentreYCaption")]
        [LocalizedCategory("HoleArrayPropertiesCaption")]
        [LocalizedDescription("CentreYDescriptionCaption")]
        [TypeConverter(typeof(YesNoLocalizedBooleanTypeConverter))]
        [PropertyOrder(4)]
        [ReadOnly(false)]
        public Boolean CentreY
        {
            get 
            { 
                return m_bCentreY; 
            }
            set 
            {
                m_bCentreY = value;
                // When the switch is turned off, PositionY keeps its last value and only becomes
                // editable again.
                if (m_bCentreY)
                {
                    // Any face other than the four below leaves this at 0, so the hole is placed
                    // at Y = 0.
                    double dim=0;
                    if (Face == FaceType.WebRear)
                    {
                        // On web faces the centreline is measured across the section depth; on
                        // flange faces it is measured across the width.
                        dim = mCamControl.PieceView.OriginalPiece.Section.Depth;
                    }
                    else if (Face == FaceType.BotFlange)
                    {
                        dim = mCamControl.PieceView.OriginalPiece.Section.Width;
                    }
                    else if (Face == FaceType.WebFront)
                    {
                        dim = mCamControl.PieceView.OriginalPiece.Section.Depth;
                    }
                    else if (Face == FaceType.TopFlange)
                    {
                        dim = mCamControl.PieceView.OriginalPiece.Section.Width;
                    }
                    // For example, a section with a depth of 300 puts holes on a web face at Y =
                    // 150.
                    PositionY = 0.5 * dim;
                }
                // The descriptor is looked up by type, not by this instance, so the flag changes
                // on the type's PositionY descriptor rather than on this object alone.
                PropertyDescriptor positionYDescriptor = TypeDescriptor.GetProperties(this.GetType())["PositionY"];
                ReadOnlyAttribute readonlyAttribute = (ReadOnlyAttribute)positionYDescriptor.Attributes[typeof(ReadOnlyAttribute)];
                // ReadOnlyAttribute has no public setter, so its private isReadOnly field is
                // written through reflection; RefreshProperties.All on this property makes the
                // grid redraw with the new state.
                System.Reflection.FieldInfo descriptorField = readonlyAttribute.GetType().GetField("isReadOnly", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                descriptorField.SetValue(readonlyAttribute, m_bCentreY);
                
            }            
        }
    }
}
