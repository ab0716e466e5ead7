/*
 * Base for a menu screen. It keeps lists of buttons, decorations, sliders, entities, lights and
 * text objects, plus a FocusGroup grid in which the factory methods register focusable controls by
 * row and column. On each update, unless interaction is delayed, the focus group updates; a newly
 * selected control sets the delay and then calls handleSelection, which uses reflection to invoke
 * a public method named "handle" plus that control's name. Setting delayInteraction to true
 * schedules an alarm that clears it, so onShow and each selection block input briefly. dispose
 * disposes and empties the button, deco, slider and entity lists.
 */
using System;
using System.Collections.Generic;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.mask;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.core;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore;
using dataClasses.levelStructure;
using System.Reflection;

namespace DaldeRio.engineCore.ui
{
    public class MenuScreen
    {
        /// <summary>
        /// The factories copy this onto the buttons and decorations they create and use it for
        /// decoration sprite lookups, so set it before calling them.
        /// </summary>
        public AssetLoader.ContentType ContentType = AssetLoader.ContentType.UI;
        
        protected string _pathID = null;
        protected string _bg_path = null;
        protected string _bg_key = null;
        protected bool _useBg;
        protected bool _useSnapshot;
        protected bool _root;
        protected Enum _backPath;
        protected bool _disableBack;
        protected bool _disposeOnClear;
        protected bool _delayInteraction;
        protected Color _ambient;
        protected int _lightLayer;
        
        protected byte _bgAlpha = 255;
        /// <summary>
        /// This length is passed to FP.alarm each time delayInteraction is set to true.
        /// </summary>
        protected double _delay = 0.3;

        protected List<Button> _btns = new List<Button>();
        protected List<DecoEntity> _deco = new List<DecoEntity>();
        protected List<LightData> _lights = new List<LightData>();
        protected List<Slider> _sliders = new List<Slider>();
        protected List<Entity> _entities = new List<Entity>();
        protected List<TextObject> _textObjects = new List<TextObject>();

        /// <summary>
        /// These are the arguments for the reflected handle method. The array is empty, so a handle
        /// method must take no parameters or Invoke fails.
        /// </summary>
        protected object[] _param = new object[0];
        protected FocusGroup _fg;
        private MethodInfo _info;

        #region properties

        public FocusGroup focusGroup
        {
            get
            {
                return _fg;
            }
        }

        public string bg_path
        {
            get { return _bg_path; }
        }

        public string bg_key
        {
            get { return _bg_key; }
        }

        public bool useBG
        {
            get { return _useBg; }
        }

        public bool useSnapshot
        {
            get { return _useSnapshot; }
        }

        public bool root
        {
            get { return _root; }
        }

        public bool disableBack
        {
            get { return _disableBack; }
        }

        public bool disposeOnClear
        {
            get { return _disposeOnClear; }
        }

        public virtual Enum backPath
        {
            get { return _backPath; }
        }

        public List<Button> buttons
        {
            get { return _btns; }
        }

        public List<DecoEntity> deco
        {
            get { return _deco; }
        }

        public List<LightData> lights
        {
            get { return _lights; }
        }

        public List<Slider> sliders
        {
            get { return _sliders; }
        }

        public List<Entity> entities
        {
            get { return _entities; }
        }

        public List<TextObject> textObjects
        {
            get { return _textObjects; }
        }

        public Color ambient
        {
            get { return _ambient; }
        }

        public int lightLayer
        {
            get { return _lightLayer; }
        }

        /// <summary>
        /// All four channels take _bgAlpha, so 128 gives (128, 128, 128, 128).
        /// </summary>
        public Color bgAlpha
        {
            get
            {
                return new Color(_bgAlpha, _bgAlpha, _bgAlpha, _bgAlpha);
            }
        }

        public bool delayInteraction
        {
            get { return _delayInteraction; }
            set
            {
                _delayInteraction = value;
                // Setting false only clears the flag, while setting true also schedules
                // allowInteraction to clear it after _delay.
                if (_delayInteraction)
                    FP.alarm(_delay, allowInteraction, true);
            }
        }

        public string selected
        {
            get
            {
                // When nothing is focused this returns null, and handleSelection then looks up a
                // method named just "handle".
                if (_fg != null && _fg.Selected != null)
                    return _fg.Selected.name;
                return null;
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// The default creates a FocusGroup with 1 as its only dimension.
        /// </summary>
        public MenuScreen()
            : this(1)
        {
        }

        public MenuScreen(uint fyDim)
        {
            _fg = new FocusGroup(fyDim);
        }

        public MenuScreen(uint fyDim, String bgPath)
        {
            _fg = new FocusGroup(fyDim);
            _useBg = true;
            _bg_path = bgPath;
        }

        public MenuScreen(uint fyDim, String bgPath, String bgKey)
        {
            _fg = new FocusGroup(fyDim);
            _useBg = true;
            _bg_path = bgPath;
            _bg_key = bgKey;
        }

        public MenuScreen(uint fyDim, uint fxDim)
        {
            _fg = new FocusGroup(fyDim, fxDim);
            
        }

        public MenuScreen(uint fyDim, uint fxDim, String bgPath)
        {
            _fg = new FocusGroup(fyDim, fxDim);
            _useBg = true;
            _bg_path = bgPath;
        }

        public MenuScreen(uint fyDim, uint fxDim, String bgPath, String bgKey)
        {
            _fg = new FocusGroup(fyDim, fxDim);
            _useBg = true;
            _bg_path = bgPath;
            _bg_key = bgKey;
        }
        #endregion

        #region controls
        public virtual void update()
        {
            // While the delay lasts, neither the focus group nor the selection is processed, so
            // input is ignored until allowInteraction runs.
            if(_delayInteraction)
                return;

            if (_fg != null)
                _fg.update();

            // This fires only when the selection differs from LastSelected. The delay is set
            // before the handler runs, so input pauses right after a selection.
            if (_fg.Selected != null && _fg.Selected != _fg.LastSelected)
            {
                delayInteraction = true;
                handleSelection();
            }
        }

        public virtual void handleSelection()
        {
            // For example, a button made with the enum value Options is named "Options", so this
            // looks up a public method called handleOptions. If no such method exists, nothing
            // happens.
            _info = GetType().GetMethod("handle" + selected);

            if (_info != null)
                _info.Invoke(this, _param);
        }

        private void allowInteraction()
        {
            _delayInteraction = false;
        }

        public virtual void onShow(object args = null)
        {
            // Input is blocked for _delay after the screen appears. Then every button is cleared
            // and the focus group's selection is reset.
            delayInteraction = true;
            foreach (Button button in buttons)
                button.Clear();

            _fg.ResetSelected();
        }

        public virtual void onClear()
        {
        }
        #endregion

        public virtual void dispose()
        {
            // Lights and text objects are not in these groups, so dispose leaves them in their
            // lists.
            List<Entity[]> groups = new List<Entity[]>() {_btns.ToArray(), _deco.ToArray(), _sliders.ToArray(), _entities.ToArray()};
            foreach(Entity[] group in groups)
            {
                foreach(Entity each in group)
                {
                    each.dispose();
                }
            }

            // The lists are emptied after disposal, so a second dispose call finds nothing left to
            // dispose.
            _btns.Clear(); _deco.Clear(); _sliders.Clear(); _entities.Clear();
            groups = null;
        }

        #region factories

        protected Button NewButton(float xVal, float yVal, String sheetPath, String key, Enum enumId, uint yIndex, uint xIndex = 0, float layer = -1)
        {
            // Controls are registered into the focus group, so _fg must exist; every constructor
            // here creates it.
            if(_fg == null)
                throw new ArgumentException("Instatiate the FocusGroup first!");

            Button newButton = new Button(xVal, yVal, sheetPath, key, true);
            newButton.ContentType = ContentType;
            // The enum value's name becomes the button name, which handleSelection turns into a
            // handle method name.
            newButton.name = enumId.ToString();
            // A layer of -1 keeps the control's own layer, and any other value overrides it. The
            // other factories follow the same rule.
            if (layer != -1)
                newButton.layer = layer;
            // The control goes at row yIndex, column xIndex of the focus grid; xIndex defaults to
            // 0.
            _fg.AddElementToIndex(newButton, yIndex, xIndex);
            
            _btns.Add(newButton);
            
            return newButton;
        }

        protected TextButton NewTextButton(float xVal, float yVal, String text, String font, Enum enumId, uint yIndex, uint xIndex = 0, float layer = -1)
        {
            if(_fg == null)
                throw new ArgumentException("Instatniate the FocusGroup first!");

            TextButton newButton = new TextButton(text, font, xVal, yVal);
            newButton.ContentType = ContentType;
            newButton.name = enumId.ToString();
            if (layer != -1)
                newButton.layer = layer;
            _fg.AddElementToIndex(newButton, yIndex, xIndex);

            _btns.Add(newButton);

            return newButton;
        }

        protected DecoEntity NewDeco(float xVal, float yVal, String path, String key = null, float layer = -1)
        {
            DecoEntity newDeco = new DecoEntity(xVal, yVal);
            newDeco.ContentType = ContentType;

            // With a null path no sprite sheet is attached. Without a key the path loads as a
            // single still image, and with a key it selects an entry from a sprite sheet.
            if (path != null)
            {
                    if (key == null)
                        newDeco.renderObject.useSpriteSheet(SpriteSheet.stillImage(path, ContentType));
                    else
                        newDeco.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet(path, key, ContentType));
            }
            if(layer != -1)
                newDeco.layer = layer;

            newDeco.renderObject.relative = false;

            _deco.Add(newDeco);
            return newDeco;
        }

        protected Slider NewSlider(float xVal, float yVal, UInt32 yIndex, UInt32 xIndex=0, float layer = -1) {
            Slider aNewBoy = new Slider(xVal, yVal);
            if(layer != -1)
                aNewBoy.layer = layer;
            // Unlike the button factories, this one sets no ContentType or name on the slider.
            _sliders.Add(aNewBoy);
            _fg.AddElementToIndex(aNewBoy, yIndex, xIndex);
            return aNewBoy;
        }

        protected TextObject NewTextObject(String text, String font, float xVal = 0, float yVal = 0, float layer = -1)
        {
            // Text objects are only added to _textObjects; they are neither focusable nor disposed
            // by dispose.
            TextObject newtext = new TextObject(text, font, xVal, yVal, 0);
            if(layer != -1)
                newtext.Layer = layer;
            _textObjects.Add(newtext);
            return newtext;
        }
        #endregion
    }
}
