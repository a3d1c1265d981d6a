// Stand-in for the Windows CE full-screen call (NERO.WindowsCE.Interop), which has no counterpart
// off the device: the form is made to cover the primary screen.
namespace NERO.WindowsCE.Interop
{
    using System.Windows.Forms;

    public static class FullScreen
    {
        public static void StartFullScreen(Control control)
        {
            control.Bounds = Screen.PrimaryScreen.Bounds;
        }
    }
}
