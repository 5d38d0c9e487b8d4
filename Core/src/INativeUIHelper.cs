/*
 * Declares one parameterless call that updates native UI components.
 */
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0108 


namespace Core
{
    public interface INativeUIHelper
    {
        void UpdateNativeUIComponents();
    }
}
