/*
 * Image-only button built on a picture box that swaps among four caller-supplied images as the
 * pointer enters, presses, releases and leaves, and optionally shows a hand cursor while hovering.
 * Mouse overrides and the Enabled property drive the State property, whose private setter is the
 * single place that picks the shown image, so state and picture change together. Click is raised
 * only while enabled, and the designer container is created in every constructor and disposed with
 * the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Aero.Wizard
{
    public class ImageButton : PictureBox
    {
        /// <summary>
        /// Backing field for State; it starts at Disabled (0) and is only changed through the State
        /// setter.
        /// </summary>
        private ButtonState _state;

        public Image DisabledImage { get; set; }

        public Image EnabledImage { get; set; }

        public Image HoveredImage { get; set; }

        public Image PressedImage { get; set; }

        public bool UseLinkCursor { get; set; }

        public ButtonState State
        {
            get
            {
                return _state;
            }
            // Assigns the image that matches the new state; if that image property was never set,
            // Image becomes null. An undefined enum value keeps the current picture but is still
            // stored.
            private set
            {
                switch (value)
                {
                    case ButtonState.Disabled:
                        Image = DisabledImage;
                        break;
                    case ButtonState.Enabled:
                        Image = EnabledImage;
                        break;
                    case ButtonState.Hovered:
                        Image = HoveredImage;
                        break;
                    case ButtonState.Pressed:
                        Image = PressedImage;
                        break;
                    default:
                        break;
                }
                _state = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            // Setting this both toggles the base control and moves State to Enabled or Disabled,
            // which drops any hover or pressed look; Refresh then repaints at once.
            set
            {
                base.Enabled = value;
                State = value ? ButtonState.Enabled : ButtonState.Disabled;
                Refresh();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            if (Enabled && State != ButtonState.Hovered)
            {
                State = ButtonState.Hovered;
            }
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (Enabled && State != ButtonState.Enabled)
            {
                State = ButtonState.Enabled;
            }

            // Undoes the hand cursor set in OnMouseHover.
            if (UseLinkCursor)
            {
                Cursor = Cursors.Default;
            }

            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Enabled && State != ButtonState.Pressed)
            {
                State = ButtonState.Pressed;
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// A press released over the button returns to Hovered, so Pressed goes to Hovered; from
        /// Hovered it falls back to Enabled.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Enabled && State != ButtonState.Enabled)
            {
                State = State == ButtonState.Pressed ? ButtonState.Hovered : ButtonState.Enabled;
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// The base Click event is suppressed while disabled, so handlers never see a click on a
        /// disabled button.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (Enabled)
            {
                base.OnClick(e);
            }
        }

        /// <summary>
        /// The hand cursor appears only after the pointer rests on the control, not as soon as it
        /// enters.
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
            if (UseLinkCursor)
            {
                Cursor = Cursors.Hand;
            }
            base.OnMouseHover(e);
        }

        public enum ButtonState
        {
            Disabled = 0,
            Enabled = 1,
            Hovered = 2,
            Pressed = 3
        }

        #region constructors
        public ImageButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registering with the container lets the container dispose this control; a null container
        /// throws here.
        /// </summary>
        public ImageButton(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }
        #endregion

        #region components
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support 
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
        #endregion
    }
}
