/*
 * Plain window position and size, as integer coordinates and dimensions.
 */
namespace SelveNex.SolterixDesktop
{
    public class WindowPosition
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
