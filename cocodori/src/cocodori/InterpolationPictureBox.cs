/*
 * A PictureBox subclass whose only constructor just calls the base constructor.
 */
using System.Windows.Forms;

namespace cocodori
{
    class InterpolationPictureBox : PictureBox
    {
        public InterpolationPictureBox() : base()
        {
        }
    }
}
