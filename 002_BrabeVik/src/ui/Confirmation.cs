/*
 * Yes/no popup whose Yes action is a method passed in when the dialog is shown. onShow reads
 * method, obj, param and title from an anonymous argument object through reflection and keeps them
 * in fields; handleYes later invokes that method on obj with param, and handleNo returns to the
 * previous screen. The background and its two buttons are centered within the UI frame when
 * constructed.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.sound;

namespace BrabeVik.ui {
    /// <summary>
    ///     Displays a basic confrimation message in a popup
    /// </summary>
    public class Confirmation : DaldeRio.engineCore.ui.MenuScreen {
        private enum Button {
            Yes = 0,
            No
        };

        private TextObject _confirmationTitle;
        private DecoEntity _confirmationBg;

        private MethodInfo _method;
        private object _obj;
        private object[] _param;


        public Confirmation()
            : base(1, 2) {
            focusGroup.CurrentControlMode = FocusGroup.ControlMode.SPECIFIED;

            _useSnapshot = true;
            _disableBack = true;

            _confirmationTitle = NewTextObject("", "font/Menu_45pt", 0, 150);
            _confirmationBg = NewDeco(0, 0, "ui/UI_PrimaryXML", "ConfirmationPopup");

            // Centers the background by offsetting half the frame size and subtracting half the
            // popup's render size.
            _confirmationBg.X = GameData.UIFRAME.Left +
                                (GameData.UIFRAME.Width * 0.5f) -
                                (_confirmationBg.renderObject.renderRect.Width * 0.5f);

            _confirmationBg.Y = GameData.UIFRAME.Top + (GameData.UIFRAME.Height * 0.5f) -
                                (_confirmationBg.renderObject.renderRect.Height * 0.5f);

            _confirmationBg.layer = .2f;

            // Both buttons sit 100 pixels above the popup's bottom edge, Yes 30 pixels in from its
            // left edge and No 195 pixels in from its right edge.
            NewButton(_confirmationBg.X + 30,
                      _confirmationBg.Y + _confirmationBg.renderObject.renderRect.Height - 100,
                      "ui/UI_PrimaryXML", "ConfirmYes", Button.Yes, 0, 0, .1f);

            NewButton(_confirmationBg.X + _confirmationBg.renderObject.renderRect.Width - 195,
                      _confirmationBg.Y + _confirmationBg.renderObject.renderRect.Height - 100,
                      "ui/UI_PrimaryXML", "ConfirmNo", Button.No, 0, 1, .1f);
        }


        /// <summary>
        ///     Show the dialog
        /// </summary>
        public override void onShow(object args = null) {
            base.onShow(args);

            // Without args, the method, target, parameters and title from an earlier show stay in
            // place.
            if (args == null) {
                return;
            }

            _method = (MethodInfo)GetAnonymousProperty(args, "method");
            _obj = GetAnonymousProperty(args, "obj");
            _param = (object[])GetAnonymousProperty(args, "param");
            // A title that is not a string makes the cast throw, which blanks the title instead;
            // otherwise the text is placed so its center lands at x = 640.
            try {
                _confirmationTitle.Text = (string)GetAnonymousProperty(args, "title");
                _confirmationTitle.X = 640 - _confirmationTitle.HalfWidth;
            } catch (Exception) {
                _confirmationTitle.Text = "";
            }
        }

        public override void onClear() {
            _confirmationTitle.Text = "";
            base.onClear();
        }

        /// <summary>
        ///     Helper function getting anonymous proerty from given object
        /// </summary>
        protected object GetAnonymousProperty(object obj, string property) {
            // Looks up a public property by name on the runtime type, which is how anonymous
            // objects are read; a missing name yields null, which leaves handleYes with no method
            // to call.
            if (obj.GetType().GetProperty(property) != null) {
                return obj.GetType().GetProperty(property).GetValue(obj, null);
            } else {
                return null;
            }
        }

        /// <summary>
        ///     Handles when Yes button handled
        /// </summary>
        public void handleYes() {
            // Invokes with the stored target and arguments; the dialog is not closed here.
            if (_method != null)
                _method.Invoke(_obj, _param);
        }

        /// <summary>
        ///     Handles when No Button handled. Closes dialog
        /// </summary>
        public void handleNo() {
            GameData.ui.ShowLast();
        }
    }
}
