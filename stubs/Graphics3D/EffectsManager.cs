// Stand-in for the 3D renderer's EffectsManager (TALLENEX.Shared.Graphics3D): the stack of shader
// programs. The stand-in has no shader programs, so a push never succeeds.
namespace TALLENEX.Shared.Graphics3D
{
    /// <summary>
    /// Activates shader programs for drawing. Callers pop only a program whose push returned one.
    /// </summary>
    public class EffectsManager
    {
        /// <summary>
        /// The shader programs a caller can ask for.
        /// </summary>
        public enum ProgramId
        {
            Standard,
            Lit,
            Ubershader_Fvf_Phong_LightOneSided
        }

        /// <summary>
        /// Stops every active program.
        /// </summary>
        public void Stop()
        {
        }

        /// <summary>
        /// Makes a program active and returns it, or returns null when it cannot be made active.
        /// The stand-in has no shader programs and always returns null.
        /// </summary>
        public object PushActiveProgram(ProgramId program)
        {
            return null;
        }

        /// <summary>
        /// Makes the program active before the last successful push active again.
        /// </summary>
        public void PopActiveProgram()
        {
        }
    }
}
