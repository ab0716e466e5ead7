/*
 * Drives the engine's UI classes through the shared game fixture. Text and buttons are built
 * directly, while screens are reached with Show and then driven with Press, Frames and Until
 * before game.Screen is checked. Text layout is checked by rendering to an off-screen target and
 * reading which columns light up, so the checks depend on drawn pixels rather than reported sizes
 * alone.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.ui;
using BrabeVik.ui;
using Xunit;

namespace BrabeVik.Tests
{
    /// <summary>
    /// The engine's UI pieces as the menus use them: text, buttons, cutscenes, select and back,
    /// confirmations.
    /// </summary>
    [Collection("Game")]
    public class UiTests
    {
        private readonly GameFixture game;

        public UiTests(GameFixture fixture)
        {
            game = fixture;
        }

        /// <summary>Draws the text alone and returns the leftmost and rightmost lit columns.</summary>
        private int[] LitColumns(TextObject text)
        {
            // A 600 by 100 target cleared to black means any pixel with red above 128 is drawn
            // text, and the scan below assumes this width.
            RenderTarget2D target = new RenderTarget2D(GameData.GRAPHICSDEVICE, 600, 100);
            GameData.GRAPHICSDEVICE.SetRenderTarget(target);
            GameData.GRAPHICSDEVICE.Clear(Color.Black);
            GameData.SPRITEBATCH.Begin();
            text.Render();
            GameData.SPRITEBATCH.End();
            // Unbinds the target so drawing returns to the back buffer before its pixels are read
            // back.
            GameData.GRAPHICSDEVICE.SetRenderTarget(null);
            Color[] pixels = new Color[600 * 100];
            target.GetData(pixels);
            target.Dispose();
            // Starting at 600 and -1 means text that lights nothing returns {600, -1}, and i % 600
            // turns the row-major index into a column.
            int left = 600, right = -1;
            for (int i = 0; i < pixels.Length; i++)
                if (pixels[i].R > 128)
                {
                    left = Math.Min(left, i % 600);
                    right = Math.Max(right, i % 600);
                }
            return new[] { left, right };
        }

        [Fact]
        public void TextWrapsAtItsBoxAndAlignsInsideIt()
        {
            game.Boot();
            TextObject text = new TextObject("one two three four five six seven", "font/Menu_24pt", 0, 0);
            float whole = text.Width, line = text.Height;
            // Halving the box forces the one-line text onto at least two lines, and no lit pixel
            // may pass the box's right edge.
            text.TextboxWidth = whole / 2;
            Assert.True(text.Height >= 2 * line);
            Assert.True(LitColumns(text)[1] <= whole / 2);
            // HalfWidth follows the box, not the unwrapped text: if whole is 300, the box is 150
            // and HalfWidth 75, compared to zero decimal places.
            Assert.Equal(whole / 4, text.HalfWidth, 0);
            text.MaxLines = 1;
            // Allowing one line brings the height back to the single-line height measured before
            // wrapping.
            Assert.Equal(line, text.Height);

            TextObject word = new TextObject("Hi", "font/Menu_24pt", 0, 0) { TextboxWidth = 400 };
            int[] left = LitColumns(word);
            word.Align = TextObject.Alignment.Center;
            int[] center = LitColumns(word);
            word.Align = TextObject.Alignment.Right;
            int[] right = LitColumns(word);
            // In a 400-wide box, left text starts near column 0, centred text has its midpoint
            // near 200, and right-aligned text ends near 400.
            Assert.True(left[0] < 10);
            Assert.InRange((center[0] + center[1]) / 2, 190, 210);
            Assert.InRange(right[1], 390, 400);
        }

        [Fact]
        public void ButtonShowsTheSpriteOfItsState()
        {
            game.Boot();
            DaldeRio.engineCore.ui.Button button = new DaldeRio.engineCore.ui.Button(0, 0, "ui/UI_StartMenuXML", "Options", true);
            // The sprite key is a state prefix joined to the button's key, so Options reads
            // UP_Options, Active_Options or DISABLED_Options.
            Assert.Equal("UP_Options", button.renderObject.keyString);
            Assert.True(button.Width > 0);
            button.Focus = true;
            button.update();
            Assert.Equal(DaldeRio.engineCore.ui.Button.ButtonState.Active, button.currentState);
            Assert.Equal("Active_Options", button.renderObject.keyString);
            button.Enabled = false;
            button.update();
            Assert.Equal("DISABLED_Options", button.renderObject.keyString);
            // Swapping graphics keeps the disabled state and rebuilds the sprite key from the new
            // name.
            button.SetGraphics("ui/UI_StartMenuXML", "Buy");
            Assert.Equal("Buy", button.spritesheetKey);
            Assert.Equal("DISABLED_Buy", button.renderObject.keyString);
        }

        [Fact]
        public void CutsceneGoesOnToItsNextScreenAtItsEndOrWhenSkipped()
        {
            game.Show(UI.MenuScreen.DeathCutscene);
            CutsceneScreen cutscene = (CutsceneScreen)game.Screen;
            Assert.Equal(cutscene.Data.Pages[0].Text, cutscene.Text);
            // With no input the cutscene runs out its pages and moves to GameOver within the 2000
            // bound given to Until.
            game.Until(() => game.Screen is GameOver, 2000);

            // The registered cutscene shows again for the next death.
            game.Show(UI.MenuScreen.DeathCutscene);
            Assert.IsType<CutsceneScreen>(game.Screen);
            // Z skips the cutscene at once, so a single press reaches GameOver.
            game.Press(Keys.Z);
            Assert.IsType<GameOver>(game.Screen);
        }

        [Fact]
        public void AGamepadsBackButtonReturnsToThePreviousScreen()
        {
            game.Boot();
            PlayerInput pad = GameInput.PlayerGamePad2;
            // Restricting the Options focus group to the second pad means that pad's B is the one
            // expected to act as back.
            GameData.ui.RetrieveScreen(UI.MenuScreen.Options).focusGroup.SpecifiedController = pad;
            game.Show(UI.MenuScreen.Options, UI.MenuScreen.Start);
            Tap(pad.B);
            Assert.IsType<Start>(game.Screen);
        }

        /// <summary>Presses a pad button for one update of the UI, then lets it go.</summary>
        private void Tap(Keystroke key)
        {
            // Setting check for one UI update and clearing it for the next gives a press followed
            // by a release.
            key.check = true;
            GameData.ui.update();
            key.check = false;
            GameData.ui.update();
            game.Frames(1);
        }

        /// <summary>
        /// Public so GetMethod("Mark") finds it; got is object, so the boxed 7 the confirmation
        /// passes compares equal to 7.
        /// </summary>
        public class Target
        {
            public object got;
            public void Mark(object value) { got = value; }
        }

        [Fact]
        public void ConfirmationCallsItsMethodOnYesAndGoesBackOnNo()
        {
            game.Show(UI.MenuScreen.Start);
            Target target = new Target();
            MethodInfo mark = typeof(Target).GetMethod("Mark");
            game.Show(UI.MenuScreen.Confirmation, new { title = "SURE?", method = mark, obj = target, param = new object[] { 7 } });
            Assert.Contains(game.Screen.textObjects, t => t.Text == "SURE?");
            // Right moves focus from Yes to No, and choosing No returns to Start without calling
            // Mark.
            game.Press(Keys.Right);
            game.Press(Keys.Z);
            Assert.Null(target.got);
            Assert.IsType<Start>(game.Screen);

            game.Show(UI.MenuScreen.Confirmation, new { title = "SURE?", method = mark, obj = target, param = new object[] { 7 } });
            // Yes has focus when the screen opens, so Z alone invokes Mark on target with the
            // param array, storing 7.
            game.Press(Keys.Z);
            Assert.Equal(7, target.got);
        }

        [Fact]
        public void AScreenDisposedWhenLeftIsBuiltAgainWhenShown()
        {
            game.Show(UI.MenuScreen.CompanyLogo);
            MenuScreen first = game.Screen;
            game.Show(UI.MenuScreen.CompanyLogo);
            Assert.IsType<CompanyLogo>(game.Screen);
            // CompanyLogo is disposed when left, so showing it again builds a new instance.
            Assert.NotSame(first, game.Screen);
            game.Show(UI.MenuScreen.Start);
            game.Show(UI.MenuScreen.CompanyLogo);
            Assert.IsType<CompanyLogo>(game.Screen);
            game.Show(UI.MenuScreen.Start);
        }

        [Fact]
        public void FocusFollowsTheMovingMouseAndASelectionIsKeptAsTheLast()
        {
            game.Show(UI.MenuScreen.Options);
            FocusGroup group = game.Screen.focusGroup;
            FocusElement first = group.CurrentFocus;
            game.Press(Keys.Z);
            Assert.Same(first, group.Selected);
            // The last choice must outlive the interaction delay that follows a selection.
            game.Until(() => !game.Screen.delayInteraction);
            Assert.Same(first, group.LastSelected);

            // With no window manager the pointer reads back offset by the window's place, so the
            // offset is measured first.
            FocusElement credits = group.GetElement(3);
            Mouse.SetPosition(0, 0);
            game.Frames(1);
            // Subtracting the offset read back after placing the pointer at (0, 0) puts it on the
            // centre of element 3.
            Mouse.SetPosition((int)credits.centerX - GameInput.mouseX, (int)credits.centerY - GameInput.mouseY);
            // A few frames let the UI see the move and hand focus to that element.
            game.Frames(3);
            Assert.Same(credits, group.CurrentFocus);
            // With the mouse still, a key press moves focus away, so the pointer takes focus only
            // when it moves.
            game.Press(Keys.Up);
            Assert.NotSame(credits, group.CurrentFocus);
            // Returns to Start so the next test in the collection begins from a known menu.
            game.Show(UI.MenuScreen.Start);
        }
    }
}
