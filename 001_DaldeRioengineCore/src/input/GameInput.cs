/*
 * Polls the mouse, the keyboard and four gamepads and stores each logical button's held state in
 * the check flag of a Keystroke inside one of five fixed PlayerInput objects. update() runs once
 * per frame: it snapshots the mouse, then calls update() on the keyboard PlayerInput (unless
 * GameData.XBOX) and on all four gamepad PlayerInputs. updatePlayerInput sends a PlayerInput to
 * updateKeyboard or updateGamePad according to its InputType. Those methods write the check flags,
 * and for pads also the stick angle, distance and vector values. The anyPlayer helpers OR one
 * button, or one key-log query, across all five objects, and the key-log setters copy one value
 * into every object's keyLog.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace DaldeRio.engineCore.input{
    //---GameInput-----------
    public class GameInput{

        /// <summary>
        /// Logical buttons that anyPlayerPressed and anyPlayerCheck accept; each has a Keystroke
        /// field of the same name on PlayerInput. Both methods have one branch per member, so a new
        /// member also needs a branch in each, or those methods return false for it.
        /// </summary>
        public enum Key{

            Left,
            Right,
            Up,
            Down,
            RS_Left,
            RS_Right,
            RS_Up,
            RS_Down,
            A,
            B,
            X,
            Y,
            RightBumper,
            LeftBumper,
            RightTrigger,
            LeftTrigger,
            RightStick,
            LeftStick,
            Back,
            Start,
            HatUp,
            HatDown,
            HatLeft,
            HatRight
        }

        /// <summary>
        /// Which device feeds a PlayerInput; updatePlayerInput maps GAMEPAD_1..GAMEPAD_4 to
        /// PlayerIndex.One..Four, and NONE makes it return without reading any device.
        /// </summary>
        public enum InputType{

            NONE = 0,
            KEYBOARD = 1,
            GAMEPAD_1 = 2,
            GAMEPAD_2 = 3,
            GAMEPAD_3 = 4,
            GAMEPAD_4 = 5
        }

        /// <summary>
        /// Threshold for turning a stick axis into a digital direction: an axis value of 0.85 sets
        /// Right.check, while 0.75 leaves it false.
        /// </summary>
        private static float deadzone = 0.8f;
        /// <summary>
        /// Smaller threshold for the analog outputs (stick distance and per-axis vectors), so small
        /// drift near the centre reads as exactly zero.
        /// </summary>
        private static float dataDeadZone = 0.08f;

        // mouse data
        public static Keystroke mouseLeft = new Keystroke();
        /// <summary>
        /// Both mouse Keystrokes get their check flag from the raw button state in update();
        /// mouseLeftClick and mouseRightClick expose their pressed flag instead.
        /// </summary>
        public static Keystroke mouseRight = new Keystroke();
        private static MouseState mouseState;
        /// <summary>
        /// Overwritten at the start of every update() with the converted position from the previous
        /// snapshot, so mouseDX and mouseDY span exactly one update() call.
        /// </summary>
        private static int lastMouseX = -1;
        private static int lastMouseY = -1;
        public static MouseState mouse { get { return mouseState; } }
        /// <summary>
        /// Deltas are in game coordinates, because both terms go through the
        /// screenScale/screenOffset conversion below.
        /// </summary>
        public static int mouseDX { get { return mouseX - lastMouseX; } }
        public static int mouseDY { get { return mouseY - lastMouseY; } }
        /// <summary>
        /// Converts window pixels to game coordinates as (X - offset.X) / scale: X 500, offset 100
        /// and scale 2 give 250 - 50 = 200. The int cast truncates toward zero, and a point left of
        /// the offset gives a negative value.
        /// </summary>
        public static int mouseX { get { return (int)((float)mouseState.X / EngineCore.screenScale - (float)EngineCore.screenOffset.X / (float)EngineCore.screenScale); } }
        public static int mouseY { get { return (int)((float)mouseState.Y / EngineCore.screenScale - (float)EngineCore.screenOffset.Y / (float)EngineCore.screenScale); } }
        public static bool mouseLeftClick { get { return mouseLeft.pressed; } }
        public static bool mouseRightClick { get { return mouseRight.pressed; } }

        public static PlayerIndex PrimaryIndex = PlayerIndex.One; // initial player index
        public static PlayerInput PrimaryInput = null;
        
        // --- USED TO RECONFIGURE KEYS AT RUNTIME
        public static PlayerInput PlayerKeyboard = new PlayerInput(InputType.KEYBOARD){playerIndex = PlayerIndex.One};
        /// <summary>
        /// Each gamepad object's playerIndex matches its pad number. The keyboard object also uses
        /// PlayerIndex.One, so it shares that index with the first pad.
        /// </summary>
        public static PlayerInput PlayerGamePad1 = new PlayerInput(InputType.GAMEPAD_1){playerIndex = PlayerIndex.One};
        public static PlayerInput PlayerGamePad2 = new PlayerInput(InputType.GAMEPAD_2){playerIndex = PlayerIndex.Two};
        public static PlayerInput PlayerGamePad3 = new PlayerInput(InputType.GAMEPAD_3){playerIndex = PlayerIndex.Three};
        public static PlayerInput PlayerGamePad4 = new PlayerInput(InputType.GAMEPAD_4){playerIndex = PlayerIndex.Four};

        /// <summary>
        /// Holds the same five objects as the named fields, so rebinding or reading through this
        /// array affects exactly the state that update() and the anyPlayer helpers use.
        /// </summary>
        public static PlayerInput[] AvailableInput = new PlayerInput[]{ PlayerKeyboard, PlayerGamePad1, PlayerGamePad2,PlayerGamePad3, PlayerGamePad4};

        /// <summary>
        /// Call once per frame before querying input. The previous position is saved before the new
        /// mouse state is read, which is what makes the mouse deltas cover one frame.
        /// </summary>
        public static void update(){

            // mouse update
            lastMouseX = mouseX;
            // Both saved values go through the mouseX/mouseY getters, so they are computed from
            // the old mouseState and the current screenScale and offset.
            lastMouseY = mouseY;

            mouseState = Mouse.GetState(); 
            // Only the raw down state is stored here; the pressed state reported by mouseLeftClick
            // comes from the Keystroke itself.
            mouseLeft.check = (mouseState.LeftButton == ButtonState.Pressed);
            mouseRight.check = (mouseState.RightButton == ButtonState.Pressed);

            // conlsole update
            if(!GameData.XBOX)
                GameInput.PlayerKeyboard.update();

            // The gamepads are updated on every platform, while the keyboard object above is
            // skipped on XBOX and keeps whatever flags it last held.
            GameInput.PlayerGamePad1.update();
            GameInput.PlayerGamePad2.update();
            GameInput.PlayerGamePad3.update();
            GameInput.PlayerGamePad4.update();
        }

        /// <summary>
        /// Takes one fresh device snapshot per call and writes it into the given player. With NONE
        /// the method returns early and leaves every flag as it was.
        /// </summary>
        public static void updatePlayerInput(PlayerInput player){

            if(player.InputType.Equals(InputType.KEYBOARD)){
            
                // Each call reads its own Keyboard.GetState() snapshot rather than one shared per
                // frame.
                updateKeyboard(player, Keyboard.GetState());

            }else if(player.InputType.Equals(InputType.GAMEPAD_1)){

                // The pad to read comes from the InputType alone, not from the player's
                // playerIndex field.
                updateGamePad(player, GamePad.GetState(PlayerIndex.One));

            }else if(player.InputType.Equals(InputType.GAMEPAD_2)){
            
                updateGamePad(player, GamePad.GetState(PlayerIndex.Two));

            }else if(player.InputType.Equals(InputType.GAMEPAD_3)){
            
                updateGamePad(player, GamePad.GetState(PlayerIndex.Three));

            }else if(player.InputType.Equals(InputType.GAMEPAD_4)){

                updateGamePad(player, GamePad.GetState(PlayerIndex.Four));

            }else{
                return;
            }
        }

        /// <summary>
        /// Returns true if the Keystroke for this key reports pressed on any of the five objects,
        /// checked keyboard first and stopping at the first hit. The keyboard object is included
        /// even when update() skipped it, so its stale flags still count.
        /// </summary>
        public static bool anyPlayerPressed(Key key){
			if (key.Equals (Key.A)) {
				if (  PlayerKeyboard.A.pressed || PlayerGamePad1.A.pressed || PlayerGamePad2.A.pressed || PlayerGamePad3.A.pressed || PlayerGamePad4.A.pressed )
				return true;
			} else if (key.Equals (Key.B)) {
				if (  PlayerKeyboard.B.pressed || PlayerGamePad1.B.pressed || PlayerGamePad2.B.pressed || PlayerGamePad3.B.pressed || PlayerGamePad4.B.pressed )
					return true;
			} else if (key.Equals (Key.X)) {
				if (  PlayerKeyboard.X.pressed || PlayerGamePad1.X.pressed || PlayerGamePad2.X.pressed || PlayerGamePad3.X.pressed || PlayerGamePad4.X.pressed )
					return true;
			} else if (key.Equals (Key.Y)) {
				if (  PlayerKeyboard.Y.pressed || PlayerGamePad1.Y.pressed || PlayerGamePad2.Y.pressed || PlayerGamePad3.Y.pressed || PlayerGamePad4.Y.pressed )
					return true;
			} else if (key.Equals (Key.Left)) {
				if(  PlayerKeyboard.Left.pressed || PlayerGamePad1.Left.pressed || PlayerGamePad2.Left.pressed || PlayerGamePad3.Left.pressed || PlayerGamePad4.Left.pressed )
					return true;
			} else if (key.Equals (Key.Right)) {
				if (  PlayerKeyboard.Right.pressed || PlayerGamePad1.Right.pressed || PlayerGamePad2.Right.pressed || PlayerGamePad3.Right.pressed || PlayerGamePad4.Right.pressed )
					return true;
			} else if (key.Equals (Key.Up)) {
				if (  PlayerKeyboard.Up.pressed || PlayerGamePad1.Up.pressed || PlayerGamePad2.Up.pressed || PlayerGamePad3.Up.pressed || PlayerGamePad4.Up.pressed )
					return true;
			} else if (key.Equals (Key.Down)) {
				if (  PlayerKeyboard.Down.pressed || PlayerGamePad1.Down.pressed || PlayerGamePad2.Down.pressed || PlayerGamePad3.Down.pressed || PlayerGamePad4.Down.pressed )
					return true;
			} else if (key.Equals (Key.Back)) {
				if (  PlayerKeyboard.Back.pressed || PlayerGamePad1.Back.pressed || PlayerGamePad2.Back.pressed || PlayerGamePad3.Back.pressed || PlayerGamePad4.Back.pressed )
					return true;
			} else if (key.Equals (Key.Start)) {
				if (  PlayerKeyboard.Start.pressed || PlayerGamePad1.Start.pressed || PlayerGamePad2.Start.pressed || PlayerGamePad3.Start.pressed || PlayerGamePad4.Start.pressed )
					return true;
			} else if (key.Equals (Key.HatDown)) {
				if (  PlayerKeyboard.HatDown.pressed || PlayerGamePad1.HatDown.pressed || PlayerGamePad2.HatDown.pressed || PlayerGamePad3.HatDown.pressed || PlayerGamePad4.HatDown.pressed )
					return true;
			} else if (key.Equals (Key.HatUp)) {
				if (  PlayerKeyboard.HatUp.pressed || PlayerGamePad1.HatUp.pressed || PlayerGamePad2.HatUp.pressed || PlayerGamePad3.HatUp.pressed || PlayerGamePad4.HatUp.pressed )
					return true;
			} else if (key.Equals (Key.HatLeft)) {
				if (  PlayerKeyboard.HatLeft.pressed || PlayerGamePad1.HatLeft.pressed || PlayerGamePad2.HatLeft.pressed || PlayerGamePad3.HatLeft.pressed || PlayerGamePad4.HatLeft.pressed )
					return true;
			} else if (key.Equals (Key.HatRight)) {
				if (  PlayerKeyboard.HatRight.pressed || PlayerGamePad1.HatRight.pressed || PlayerGamePad2.HatRight.pressed || PlayerGamePad3.HatRight.pressed || PlayerGamePad4.HatRight.pressed )
					return true;
			} else if (key.Equals (Key.LeftBumper)) {
				if (  PlayerKeyboard.LeftBumper.pressed || PlayerGamePad1.LeftBumper.pressed || PlayerGamePad2.LeftBumper.pressed || PlayerGamePad3.LeftBumper.pressed || PlayerGamePad4.LeftBumper.pressed )
					return true;
			} else if (key.Equals (Key.RightBumper)) {
				if (  PlayerKeyboard.RightBumper.pressed || PlayerGamePad1.RightBumper.pressed || PlayerGamePad2.RightBumper.pressed || PlayerGamePad3.RightBumper.pressed || PlayerGamePad4.RightBumper.pressed )
					return true;
			} else if (key.Equals (Key.LeftTrigger)) {
				if (  PlayerKeyboard.LeftTrigger.pressed || PlayerGamePad1.LeftTrigger.pressed || PlayerGamePad2.LeftTrigger.pressed || PlayerGamePad3.LeftTrigger.pressed || PlayerGamePad4.LeftTrigger.pressed )
					return true;
			} else if (key.Equals (Key.RightTrigger)) {
				if (  PlayerKeyboard.RightTrigger.pressed || PlayerGamePad1.RightTrigger.pressed || PlayerGamePad2.RightTrigger.pressed || PlayerGamePad3.RightTrigger.pressed || PlayerGamePad4.RightTrigger.pressed )
					return true;
			} else if (key.Equals (Key.RS_Down)) {
				if (  PlayerKeyboard.RS_Down.pressed || PlayerGamePad1.RS_Down.pressed || PlayerGamePad2.RS_Down.pressed || PlayerGamePad3.RS_Down.pressed || PlayerGamePad4.RS_Down.pressed )
					return true;
			} else if (key.Equals (Key.RS_Left)) {
				if (  PlayerKeyboard.RS_Left.pressed || PlayerGamePad1.RS_Left.pressed || PlayerGamePad2.RS_Left.pressed || PlayerGamePad3.RS_Left.pressed || PlayerGamePad4.RS_Left.pressed )
					return true;
			} else if (key.Equals (Key.RS_Right)) {
				if (  PlayerKeyboard.RS_Right.pressed || PlayerGamePad1.RS_Right.pressed || PlayerGamePad2.RS_Right.pressed || PlayerGamePad3.RS_Right.pressed || PlayerGamePad4.RS_Right.pressed )
					return true;
			} else if (key.Equals (Key.RS_Up)) {
				if (  PlayerKeyboard.RS_Up.pressed || PlayerGamePad1.RS_Up.pressed || PlayerGamePad2.RS_Up.pressed || PlayerGamePad3.RS_Up.pressed || PlayerGamePad4.RS_Up.pressed )
					return true;
			} else if (key.Equals (Key.LeftStick)) {
				if (  PlayerKeyboard.LeftStick.pressed || PlayerGamePad1.LeftStick.pressed || PlayerGamePad2.LeftStick.pressed || PlayerGamePad3.LeftStick.pressed || PlayerGamePad4.LeftStick.pressed )
					return true;
			} else if (key.Equals (Key.RightStick)) {
				if (  PlayerKeyboard.RightStick.pressed || PlayerGamePad1.RightStick.pressed || PlayerGamePad2.RightStick.pressed || PlayerGamePad3.RightStick.pressed || PlayerGamePad4.RightStick.pressed )
					return true;
			}

            // Reached when the matching branch found no object with the key pressed.
            return false;
		}


        // -----------------------

        public static bool anyPlayerCheck(Key key){
            // Same structure as anyPlayerPressed, but reads check, which is true for every frame
            // the button is held, so a button held on any device makes this true on each call.
            if (key.Equals (Key.A)) {
				if (  PlayerKeyboard.A.check || PlayerGamePad1.A.check || PlayerGamePad2.A.check || PlayerGamePad3.A.check || PlayerGamePad4.A.check )
				return true;
			} else if (key.Equals (Key.B)) {
				if (  PlayerKeyboard.B.check || PlayerGamePad1.B.check || PlayerGamePad2.B.check || PlayerGamePad3.B.check || PlayerGamePad4.B.check )
					return true;
			} else if (key.Equals (Key.X)) {
				if (  PlayerKeyboard.X.check || PlayerGamePad1.X.check || PlayerGamePad2.X.check || PlayerGamePad3.X.check || PlayerGamePad4.X.check )
					return true;
			} else if (key.Equals (Key.Y)) {
				if (  PlayerKeyboard.Y.check || PlayerGamePad1.Y.check || PlayerGamePad2.Y.check || PlayerGamePad3.Y.check || PlayerGamePad4.Y.check )
					return true;
			} else if (key.Equals (Key.Left)) {
				if(  PlayerKeyboard.Left.check || PlayerGamePad1.Left.check || PlayerGamePad2.Left.check || PlayerGamePad3.Left.check || PlayerGamePad4.Left.check )
					return true;
			} else if (key.Equals (Key.Right)) {
				if (  PlayerKeyboard.Right.check || PlayerGamePad1.Right.check || PlayerGamePad2.Right.check || PlayerGamePad3.Right.check || PlayerGamePad4.Right.check )
					return true;
			} else if (key.Equals (Key.Up)) {
				if (  PlayerKeyboard.Up.check || PlayerGamePad1.Up.check || PlayerGamePad2.Up.check || PlayerGamePad3.Up.check || PlayerGamePad4.Up.check )
					return true;
			} else if (key.Equals (Key.Down)) {
				if (  PlayerKeyboard.Down.check || PlayerGamePad1.Down.check || PlayerGamePad2.Down.check || PlayerGamePad3.Down.check || PlayerGamePad4.Down.check )
					return true;
			} else if (key.Equals (Key.Back)) {
				if (  PlayerKeyboard.Back.check || PlayerGamePad1.Back.check || PlayerGamePad2.Back.check || PlayerGamePad3.Back.check || PlayerGamePad4.Back.check )
					return true;
			} else if (key.Equals (Key.Start)) {
				if (  PlayerKeyboard.Start.check || PlayerGamePad1.Start.check || PlayerGamePad2.Start.check || PlayerGamePad3.Start.check || PlayerGamePad4.Start.check )
					return true;
			} else if (key.Equals (Key.HatDown)) {
				if (  PlayerKeyboard.HatDown.check || PlayerGamePad1.HatDown.check || PlayerGamePad2.HatDown.check || PlayerGamePad3.HatDown.check || PlayerGamePad4.HatDown.check )
					return true;
			} else if (key.Equals (Key.HatUp)) {
				if (  PlayerKeyboard.HatUp.check || PlayerGamePad1.HatUp.check || PlayerGamePad2.HatUp.check || PlayerGamePad3.HatUp.check || PlayerGamePad4.HatUp.check )
					return true;
			} else if (key.Equals (Key.HatLeft)) {
				if (  PlayerKeyboard.HatLeft.check || PlayerGamePad1.HatLeft.check || PlayerGamePad2.HatLeft.check || PlayerGamePad3.HatLeft.check || PlayerGamePad4.HatLeft.check )
					return true;
			} else if (key.Equals (Key.HatRight)) {
				if (  PlayerKeyboard.HatRight.check || PlayerGamePad1.HatRight.check || PlayerGamePad2.HatRight.check || PlayerGamePad3.HatRight.check || PlayerGamePad4.HatRight.check )
					return true;
			} else if (key.Equals (Key.LeftBumper)) {
				if (  PlayerKeyboard.LeftBumper.check || PlayerGamePad1.LeftBumper.check || PlayerGamePad2.LeftBumper.check || PlayerGamePad3.LeftBumper.check || PlayerGamePad4.LeftBumper.check )
					return true;
			} else if (key.Equals (Key.RightBumper)) {
				if (  PlayerKeyboard.RightBumper.check || PlayerGamePad1.RightBumper.check || PlayerGamePad2.RightBumper.check || PlayerGamePad3.RightBumper.check || PlayerGamePad4.RightBumper.check )
					return true;
			} else if (key.Equals (Key.LeftTrigger)) {
				if (  PlayerKeyboard.LeftTrigger.check || PlayerGamePad1.LeftTrigger.check || PlayerGamePad2.LeftTrigger.check || PlayerGamePad3.LeftTrigger.check || PlayerGamePad4.LeftTrigger.check )
					return true;
			} else if (key.Equals (Key.RightTrigger)) {
				if (  PlayerKeyboard.RightTrigger.check || PlayerGamePad1.RightTrigger.check || PlayerGamePad2.RightTrigger.check || PlayerGamePad3.RightTrigger.check || PlayerGamePad4.RightTrigger.check )
					return true;
			} else if (key.Equals (Key.RS_Down)) {
				if (  PlayerKeyboard.RS_Down.check || PlayerGamePad1.RS_Down.check || PlayerGamePad2.RS_Down.check || PlayerGamePad3.RS_Down.check || PlayerGamePad4.RS_Down.check )
					return true;
			} else if (key.Equals (Key.RS_Left)) {
				if (  PlayerKeyboard.RS_Left.check || PlayerGamePad1.RS_Left.check || PlayerGamePad2.RS_Left.check || PlayerGamePad3.RS_Left.check || PlayerGamePad4.RS_Left.check )
					return true;
			} else if (key.Equals (Key.RS_Right)) {
				if (  PlayerKeyboard.RS_Right.check || PlayerGamePad1.RS_Right.check || PlayerGamePad2.RS_Right.check || PlayerGamePad3.RS_Right.check || PlayerGamePad4.RS_Right.check )
					return true;
			} else if (key.Equals (Key.RS_Up)) {
				if (  PlayerKeyboard.RS_Up.check || PlayerGamePad1.RS_Up.check || PlayerGamePad2.RS_Up.check || PlayerGamePad3.RS_Up.check || PlayerGamePad4.RS_Up.check )
					return true;
			} else if (key.Equals (Key.LeftStick)) {
				if (  PlayerKeyboard.LeftStick.check || PlayerGamePad1.LeftStick.check || PlayerGamePad2.LeftStick.check || PlayerGamePad3.LeftStick.check || PlayerGamePad4.LeftStick.check )
					return true;
			} else if (key.Equals (Key.RightStick)) {
				if (  PlayerKeyboard.RightStick.check || PlayerGamePad1.RightStick.check || PlayerGamePad2.RightStick.check || PlayerGamePad3.RightStick.check || PlayerGamePad4.RightStick.check )
					return true;
			}

            // Reached when the matching branch found no device holding the key.
            return false;
        }

        /// <summary>
        /// Copies one GamePadState into the player: polar stick data, per-axis stick vectors,
        /// digital directions from the sticks and every button flag. Each field is overwritten on
        /// every call, so nothing carries over from the previous frame.
        /// </summary>
        public static void updateGamePad(PlayerInput player, GamePadState gamepad){
            // radians y/x
            player.LeftStick_Angle = Math.Atan2(gamepad.ThumbSticks.Left.Y, gamepad.ThumbSticks.Left.X);
            // The raw length is reduced by dataDeadZone rather than rescaled: a length of 0.5
            // becomes 0.42, 0.05 becomes 0 and 1.0 becomes 0.92.
            player.LeftStick_Distance = gamepad.ThumbSticks.Left.Length();
            if(player.LeftStick_Distance < dataDeadZone)
                player.LeftStick_Distance = 0.0f;
            else
                player.LeftStick_Distance -= dataDeadZone;
            
            // Right stick gets the same angle and distance treatment as the left.
            player.RightStick_Angle = Math.Atan2(gamepad.ThumbSticks.Right.Y, gamepad.ThumbSticks.Right.X);
            player.RightStick_Distance = gamepad.ThumbSticks.Right.Length();
            if(player.RightStick_Distance < dataDeadZone)
                player.RightStick_Distance = 0.0f;
            else
                player.RightStick_Distance -= dataDeadZone;


            // -- VECTOR VERSION 
            player.LeftStick_Data.X = gamepad.ThumbSticks.Left.X < -dataDeadZone || gamepad.ThumbSticks.Left.X > dataDeadZone ? gamepad.ThumbSticks.Left.X : 0.0f;
            // Each axis is zeroed on its own when within ±dataDeadZone and otherwise kept
            // unchanged. A value of 0.1 stays 0.1 here, while the distance above is reduced by the
            // dead zone.
            player.LeftStick_Data.Y = gamepad.ThumbSticks.Left.Y < -dataDeadZone || gamepad.ThumbSticks.Left.Y > dataDeadZone ? gamepad.ThumbSticks.Left.Y : 0.0f;
            player.RightStick_Data.X = gamepad.ThumbSticks.Right.X < -dataDeadZone || gamepad.ThumbSticks.Right.X > dataDeadZone ? gamepad.ThumbSticks.Right.X : 0.0f;
            player.RightStick_Data.Y = gamepad.ThumbSticks.Right.Y < -dataDeadZone || gamepad.ThumbSticks.Right.Y > dataDeadZone ? gamepad.ThumbSticks.Right.Y : 0.0f;
            
                 
            // Left/Right/Up/Down on a pad come only from the left stick past the 0.8 threshold;
            // the D-pad is written to the Hat flags instead. A diagonal past 0.8 on both axes sets
            // two flags at once.
            player.Left.check = gamepad.ThumbSticks.Left.X < -deadzone;
            player.Right.check = gamepad.ThumbSticks.Left.X > deadzone;
            player.Up.check = gamepad.ThumbSticks.Left.Y > deadzone;
            player.Down.check = gamepad.ThumbSticks.Left.Y < -deadzone;

            // The right stick fills the RS_ direction flags with the same threshold.
            player.RS_Left.check = gamepad.ThumbSticks.Right.X < -deadzone;
            player.RS_Right.check = gamepad.ThumbSticks.Right.X > deadzone;
            player.RS_Up.check = gamepad.ThumbSticks.Right.Y > deadzone;
            player.RS_Down.check = gamepad.ThumbSticks.Right.Y < -deadzone;

            player.A.check = gamepad.IsButtonDown(Buttons.A);
            player.B.check = gamepad.IsButtonDown(Buttons.B);
            player.X.check = gamepad.IsButtonDown(Buttons.X);
            player.Y.check = gamepad.IsButtonDown(Buttons.Y);

            player.LeftBumper.check = gamepad.IsButtonDown(Buttons.LeftShoulder);
            player.RightBumper.check = gamepad.IsButtonDown(Buttons.RightShoulder);

            // Triggers are read through IsButtonDown, so they give an on/off flag and no analog
            // value.
            player.LeftTrigger.check = gamepad.IsButtonDown(Buttons.LeftTrigger);
            player.RightTrigger.check = gamepad.IsButtonDown(Buttons.RightTrigger);

            player.Start.check = gamepad.IsButtonDown(Buttons.Start);
            player.Back.check = gamepad.IsButtonDown(Buttons.Back);
            player.LeftStick.check = gamepad.IsButtonDown(Buttons.LeftStick);
            player.RightStick.check = gamepad.IsButtonDown(Buttons.RightStick);

            player.HatLeft.check = gamepad.IsButtonDown(Buttons.DPadLeft);
            player.HatRight.check = gamepad.IsButtonDown(Buttons.DPadRight);
            player.HatUp.check = gamepad.IsButtonDown(Buttons.DPadUp);
            player.HatDown.check = gamepad.IsButtonDown(Buttons.DPadDown);
        }


        /// <summary>
        /// Fixed key layout: arrows give the directions, and Z, X, C and V give A, B, X and Y.
        /// Nothing here reads a stored binding, so changing a key means editing this method.
        /// </summary>
        public static void updateKeyboard(PlayerInput player, KeyboardState keyboard){
            player.Left.check = keyboard.IsKeyDown(Keys.Left);
            player.Right.check = keyboard.IsKeyDown(Keys.Right);
            player.Up.check = keyboard.IsKeyDown(Keys.Up);
            player.Down.check = keyboard.IsKeyDown(Keys.Down);

            player.A.check = keyboard.IsKeyDown(Keys.Z);
            player.B.check = keyboard.IsKeyDown(Keys.X);
            player.X.check = keyboard.IsKeyDown(Keys.C);
            player.Y.check = keyboard.IsKeyDown(Keys.V);

            // Q, W, A and S stand in for the left bumper, right bumper, left trigger and right
            // trigger.
            player.LeftBumper.check = keyboard.IsKeyDown(Keys.Q);    // right handed keyboards habitually set q/w and a/s as their "bumpers/triggers"

            player.RightBumper.check = keyboard.IsKeyDown(Keys.W);
            player.LeftTrigger.check = keyboard.IsKeyDown(Keys.A);
            player.RightTrigger.check = keyboard.IsKeyDown(Keys.S);
            
            // Either Enter or Escape sets Start.
            player.Start.check = keyboard.IsKeyDown(Keys.Enter)||keyboard.IsKeyDown(Keys.Escape);
            player.Back.check = keyboard.IsKeyDown(Keys.Back);

            player.LeftStick.check = keyboard.IsKeyDown(Keys.E);
            player.RightStick.check = keyboard.IsKeyDown(Keys.R);

            // J, L, Space and K drive HatLeft, HatRight, HatUp and HatDown, so Space acts as the
            // up direction of the hat.
            player.HatLeft.check = keyboard.IsKeyDown(Keys.J);
            player.HatRight.check = keyboard.IsKeyDown(Keys.L);
            player.HatUp.check = keyboard.IsKeyDown(Keys.Space);
            player.HatDown.check = keyboard.IsKeyDown(Keys.K);


            // The number keys exist only on the keyboard path and have no Key enum member, so the
            // anyPlayer helpers cannot query them; read them directly from PlayerKeyboard.
            player.N1.check = keyboard.IsKeyDown(Keys.D1);
            player.N2.check = keyboard.IsKeyDown(Keys.D2);
            player.N3.check = keyboard.IsKeyDown(Keys.D3);
            player.N4.check = keyboard.IsKeyDown(Keys.D4);
        }


        // keylogging
        public static bool anyPlayerCheckLog(Key[] keys){
            // Asks each object's keyLog in turn whether it matches the key array and returns true
            // at the first match, with the keyboard checked first.
            if(PlayerKeyboard.keyLog.checkLog(keys))
                return true;
            if(PlayerGamePad1.keyLog.checkLog(keys))
                return true;
            if(PlayerGamePad2.keyLog.checkLog(keys))
                return true;
            if(PlayerGamePad3.keyLog.checkLog(keys))
                return true;
            if(PlayerGamePad4.keyLog.checkLog(keys))
                return true;

            return false;
        }

        // starts or ends all log keys
        public static bool anyPlayerLogKeys{
            // True when logging is switched on for any of the five objects.
            get{
                if(PlayerKeyboard.keyLog.LogKeys)
                    return true;
                if(PlayerGamePad1.keyLog.LogKeys)
                    return true;
                if(PlayerGamePad2.keyLog.LogKeys)
                    return true;
                if(PlayerGamePad3.keyLog.LogKeys)
                    return true;
                if(PlayerGamePad4.keyLog.LogKeys)
                    return true;

                return false;
            }
            set{
                // The chained assignment gives all five keyLogs the same value, so setting false
                // stops logging everywhere at once.
                PlayerKeyboard.keyLog.LogKeys = PlayerGamePad1.keyLog.LogKeys = PlayerGamePad2.keyLog.LogKeys = PlayerGamePad3.keyLog.LogKeys = PlayerGamePad4.keyLog.LogKeys = value;
            }
        }

        public static void logDuration(uint frames){
            // Applies the same frame count to all five key logs; the uint parameter rules out
            // negative values.
            PlayerKeyboard.keyLog.LogDuration = PlayerGamePad1.keyLog.LogDuration = PlayerGamePad2.keyLog.LogDuration = PlayerGamePad3.keyLog.LogDuration = PlayerGamePad4.keyLog.LogDuration = frames;                
        }
    }
}
