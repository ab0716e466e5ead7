/*
 * Shows an options menu with music and sound volume steppers and buttons for controller setup and
 * credits. onShow loads the SoundManager volumes into the steppers. Each update writes the stepper
 * values back scaled by 0.1, and onClear saves through FileManager.
 */
using System;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using DaldeRio.engineCore.file;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.ui;
using BrabeVik.ui.elements;

namespace BrabeVik.ui
{
    public class Options : BasicMenu
    {
        IncrementElement _soundVolume;
        IncrementElement _musicVolume;

        enum Button
        {
            ControllerSetup,
            Credits

        }

        public Options()
            : base(4)
        {
            _menuTitle.Text = "Options";
            textObjects.Add(_menuTitle);
            entities.Add(_backPrompt);
            entities.Add(_acceptPrompt);

            focusGroup.CurrentControlMode = FocusGroup.ControlMode.SPECIFIED;

            NewTextObject("Music", "font/Menu_24pt", 350, 225);
            NewTextObject("Sound", "font/Menu_24pt", 350, 300);

            _musicVolume = new IncrementElement(475, 215, 10);
            _soundVolume = new IncrementElement(475, 290, 10);
            // The steppers fill rows 0 and 1, and the buttons below fill rows 2 and 3, matching
            // the 4 passed to the base constructor.
            focusGroup.AddElementToIndex(_musicVolume, 0, 0);
            focusGroup.AddElementToIndex(_soundVolume, 1, 0);

            _entities.Add(_musicVolume);
            _entities.Add(_soundVolume);

            NewBasicButton(325, 380, "Player Controller Setup", Options.Button.ControllerSetup, 2, padding: 40);
            NewBasicButton(325, 470, "Credits", Options.Button.Credits, 3, padding: 168);
            _acceptPrompt.Visible = false;
        }

        public override void onShow(object args = null)
        {
            base.onShow(args);

            // args, when given, must be a UI.MenuScreen and becomes _backPath; otherwise the
            // earlier _backPath stays.
            if (args != null)
                _backPath = (UI.MenuScreen)args;

            // display current sound levels
            _musicVolume.CurrentValue = (uint)Math.Round(SoundManager.bgmVol * 10);
            _soundVolume.CurrentValue = (uint)Math.Round(SoundManager.sfxVol * 10);
        }

        public override void update()
        {
            base.update();

            // handle sound level changes
            SoundManager.bgmVol = (float)(_musicVolume.CurrentValue * 0.1);
            SoundManager.sfxVol = (float)(_soundVolume.CurrentValue * 0.1);
        }

        public void handleControllerSetup()
        {
            // Copies this menu's specified controller to the controller-setup screen before
            // showing it, so that screen works with the same controller.
            GameData.ui.RetrieveScreen(UI.MenuScreen.ControllerSetup).focusGroup.SpecifiedController = focusGroup.SpecifiedController;
            GameData.ui.ShowScreen(UI.MenuScreen.ControllerSetup);
        }

        public void handleCredits()
        {
            GameData.ui.ShowScreen(UI.MenuScreen.Credits);
        }

        // save the users sound levels
        public override void onClear()
        {
            FileManager.Save();
            base.onClear();
        }
    }
}
