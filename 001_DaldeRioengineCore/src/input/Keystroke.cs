using Microsoft.Xna.Framework.Input;

namespace DaldeRio.engineCore.input {
    public class Keystroke {
        public Keys key;

        protected bool _pressed = false; //did the key go down since the last check?
        protected bool _check = false; //is the key pressed?
        //-- used for checking if a key has just been pressed, and also checks that the key is currently pressed

        public Keystroke() { }
        public Keystroke(Keys _key) {
            key = _key;
        }

        public bool check {
            get { return _check; }
            set {
                // Pressed is true only on the set that turns the key from up to down; setting true
                // again clears it, so set once per check.
                _pressed = ( value && _check == false );
                _check = value;
            }
        }

        public bool pressed {
            get { return _pressed; }
        }
    }
}
