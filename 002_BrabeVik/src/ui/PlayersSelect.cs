/*
 * Runs the join screen, with PlayerStatus holding the roster. An input joins by pressing A and
 * leaves by pressing B. Each update polls the keyboard and four gamepads and mirrors the four
 * player slots into four ControllerSetupElement displays. Once anyone has joined, it shows the
 * start prompt, and Start opens the briefing for the current level under the primary player's
 * input. With no players, the back prompt shows instead and B returns to the start screen. Showing
 * the screen clears all players and recenters the prompt row.
 */
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.utils;
using BrabeVik.objects;
using BrabeVik.ui.elements;


namespace BrabeVik.ui
{
    /// <summary>
    ///  Playerselect
    /// </summary>
    public class PlayersSelect : BasicMenu
    {
        ControllerSetupElement[] slots = new ControllerSetupElement[4];

        TextObject actionLeft;
        TextObject actionMiddle;
        TextObject actionRight;
        DecoEntity actionIcon0;
        DecoEntity actionIcon1;

        public PlayersSelect()
            : base(0)
        {
            _menuTitle.Text = "";

            _disableBack = true;
            focusGroup.CurrentControlMode = FocusGroup.ControlMode.ANY;

            entities.Add(_backPrompt);
            for (int i = 0; i < 4; i++)
            {
                slots[i] = new ControllerSetupElement((uint)(i + 1));
                // Slots sit side by side, each one slot width right of the last, starting 50 in
                // from the frame's left edge.
                slots[i].X = (GameData.UIFRAME.Left + 50 + slots[i].renderObject.renderRect.Width * i);
                slots[i].Y = GameData.UIFRAME.Top + 100;
                entities.Add(slots[i]);
            }

            actionLeft = NewTextObject("Press", "font/Menu_20pt");
            actionMiddle = NewTextObject(GameData.XBOX ? "" : "or", "font/Menu_20pt");
            actionRight = NewTextObject("to begin", "font/Menu_20pt");
            actionIcon0 = NewDeco(0, 0, "ui/UI_PrimaryXML", "StartButtonGraphic");
            actionIcon1 = NewDeco(0, 0, "ui/UI_PrimaryXML", "EnterButton");
            actionLeft.Y = actionMiddle.Y = actionRight.Y = GameData.UIFRAME.Bottom - 25 - actionLeft.Height /2;
            actionIcon0.Y = GameData.UIFRAME.Bottom - 25 - actionIcon0.renderObject.renderRect.Height / 2;
            actionIcon1.Y = GameData.UIFRAME.Bottom - 25 - actionIcon1.renderObject.renderRect.Height / 2;
            // The "or" text and the Enter icon are used only off Xbox, and they stay hidden until
            // a player joins.
            actionMiddle.Visible = actionIcon1.Visible = false;
        }

        public override void onShow(object args = null)
        {
            if (args != null)
            {
                // A true argument resets the game first; any non-null argument must be a bool.
                if ((bool)args)
                    GameData.engine.ResetGame();
            }

            // Every visit starts with an empty roster.
            PlayerStatus.ClearPlayers();

            //update positional logic
            {
                float gap = 5;
                float length;
                // Pieces are laid left to right with gaps of 5, and the whole row is centered: its
                // length is the sum of widths and gaps, and the first piece starts half that
                // length left of the frame's center.
                if (GameData.XBOX)
                {
                    length = actionLeft.Width + gap + actionIcon0.renderObject.renderRect.Width + gap + actionRight.Width;
                    actionLeft.X = GameData.UIFRAME.Center.X - length / 2;
                    actionIcon0.X = actionLeft.X + actionLeft.Width + gap;
                    actionRight.X = actionIcon0.X + actionIcon0.renderObject.renderRect.Width + gap;
                }
                else
                {
                    length = actionLeft.Width + gap
                         + actionIcon0.renderObject.renderRect.Width + gap
                         + actionMiddle.Width + gap
                         + actionIcon1.renderObject.renderRect.Width + gap
                         + actionRight.Width;

                    actionLeft.X = GameData.UIFRAME.Center.X - length / 2;
                    actionIcon0.X = actionLeft.X + actionLeft.Width + gap;
                    actionMiddle.X = actionIcon0.X + actionIcon0.renderObject.renderRect.Width + gap;
                    actionIcon1.X = actionMiddle.X + actionMiddle.Width + gap;
                    actionRight.X = actionIcon1.X + actionIcon1.renderObject.renderRect.Width + gap;
                }

            }
            base.onShow(args);
        }

        public override void update()
        {
            //go ahead and AB each
            CheckInput(GameInput.PlayerKeyboard);
            CheckInput(GameInput.PlayerGamePad1);
            CheckInput(GameInput.PlayerGamePad2);
            CheckInput(GameInput.PlayerGamePad3);
            CheckInput(GameInput.PlayerGamePad4);

            // Display i shows the player in PlayerStatus slot i, or null when that slot is empty.
            for (int i = 0; i < 4; i++)
                slots[i].Player = PlayerStatus.Players[i];

            // Start works only once someone has joined, and the briefing screen then listens to
            // the primary player's input.
            if (PlayerStatus.TotalPlayers != 0 && focusGroup.InputPressed(GameInput.Key.Start))
            {
                GameData.ui.RetrieveScreen(UI.MenuScreen.Briefing).focusGroup.SpecifiedController = PlayerStatus.PrimaryPlayer.Input;
                GameData.ui.ShowScreen(UI.MenuScreen.Briefing, GameData.GetLevelData(GameData.CurrentLevel));
            }
            // This uses the visibility set at the end of the previous update, so the B press that
            // removes the last player does not also leave the screen.
            if (_backPrompt.Visible && GameInput.anyPlayerPressed(GameInput.Key.B))
                DaldeRio.engineCore.GameData.ui.ShowScreen(UI.MenuScreen.Start);

            actionLeft.Visible = actionIcon0.Visible = actionRight.Visible = PlayerStatus.TotalPlayers != 0;
            if (!GameData.XBOX)
                actionMiddle.Visible = actionIcon1.Visible = actionLeft.Visible;

            _backPrompt.Visible = (PlayerStatus.TotalPlayers == 0);
            base.update();
    
        }

        /// <summary>
        /// A joined input is checked only for B, and an unjoined input only for A, so one press
        /// cannot both join and leave.
        /// </summary>
        private void CheckInput(PlayerInput input)
        {
            PlayerActor activePlayer = PlayerStatus.GetPlayerByInput(input);
            if (activePlayer != null)
            {
                if (input.B.pressed)
                    PlayerStatus.RemovePlayer(activePlayer);
            }
            else
                if (input.A.pressed)
                {
                    PlayerStatus.RegisterPlayer(input);
                }
        }
    }
}
