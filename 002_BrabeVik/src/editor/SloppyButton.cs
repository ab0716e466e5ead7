/*
 * Clickable editor entity that runs a stored callback when the left mouse button clicks inside its
 * hitbox, using either a supplied texture or a default button image.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.mask;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.utils;

namespace BrabeVik.editor {
    internal class SloppyButton : Entity {
        public delegate void basicDelegate();

        private Texture2D defaultButton;
        public basicDelegate callback = null;

        /// <summary>
        /// The hitbox is sized to the chosen texture at offset zero, so the click area matches the
        /// drawn image.
        /// </summary>
        public SloppyButton(basicDelegate Callback, Texture2D graphic = null, float x = 0, float y = 0) : base(x, y) {
            if (defaultButton == null)
                defaultButton = AssetLoader.Load<Texture2D>("editor/basicButton_32");

            if (graphic == null)
                graphic = defaultButton;

            layer = .5f;
            renderObject.useStill(graphic);
            setHitbox(graphic.Width, graphic.Height, 0, 0);

            callback = Callback;
        }

        /// <summary>
        /// The callback runs before base.update, and only when one is set, GameInput reports a left
        /// click and the mouse position lies inside the hitbox.
        /// </summary>
        public override void update() {
            if (callback != null && GameInput.mouseLeftClick &&
                collidePoint(X, Y, GameInput.mouseX, GameInput.mouseY)) {
                callback();
            }

            base.update();
        }
    }
}
