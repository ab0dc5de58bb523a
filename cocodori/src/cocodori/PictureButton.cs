/*
 * Turns a PictureBox into a three-state image button that holds normal, hover and pressed images
 * and swaps the displayed Image as the mouse enters, leaves or presses the left button. The normal
 * image is shown once the control is created.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace cocodori
{
    class PictureButton : PictureBox
    {
        /// <summary>
        /// The setters only store these images, so a change shows up only at the next event that
        /// reads it.
        /// </summary>
        Image _MouseOvrImage;
        Image _MousePrsImage;
        Image _MouseNorImage;

        protected override void OnCreateControl()
        {
            this.Image = this._MouseNorImage;

            base.OnCreateControl();
        }

        public Image MouseOvrImage
        {
            get { return this._MouseOvrImage; }
            set { this._MouseOvrImage = value; }
        }

        public Image MousePrsImage
        {
            get { return this._MousePrsImage; }
            set { this._MousePrsImage = value; }
        }

        public Image MouseNorImage
        {
            get { return this._MouseNorImage; }
            set { this._MouseNorImage = value; }
        }

        protected override void OnMouseEnter( EventArgs e )
        {
            this.Image = this._MouseOvrImage;
            
            base.OnMouseEnter( e );
        }

        protected override void OnMouseLeave( EventArgs e )
        {
            this.Image = this._MouseNorImage;

            base.OnMouseLeave( e );
        }

        protected override void OnMouseDown( MouseEventArgs e )
        {
            // Other buttons keep the current image. The pressed image stays until the pointer
            // leaves, because no mouse-up handler resets it.
            if ( e.Button == MouseButtons.Left )
            {
                this.Image = this._MousePrsImage;
            }

            base.OnMouseDown( e );
        }
    }
}
