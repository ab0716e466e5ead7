/*
 * A popup menu that shows one achievement's name and description over a translucent background.
 * The constructor builds the panel centered in UIFRAME and sets up the text boxes. onShow receives
 * the achievement id, fills in the text and re-centers each line, because text width changes with
 * its content. Data looks up the achievement again on every access.
 */
using DaldeRio.engineCore;
using DaldeRio.engineCore.achievements;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.ui;

using BrabeVik.ui.elements;

namespace BrabeVik.ui
{
	public class AwardDescription : BasicMenu {
		protected Achievement Data { 
			get { return AchievementManager.GetAchievement(id); }
		}

		private DecoEntity descriptionBg;
		private TextObject titleText;
		private TextObject descriptionText;

		private uint id;

		public AwardDescription() : base(0) {
			// transparent bg
			_bgAlpha = 65;

			//
			// ENTITIES
			//
			descriptionBg		= NewDeco(0f, 0f, "ui/UI_PrimaryXML", "AwardPopup", 0.2f);
			// The hitbox is set from the sprite's render rectangle before halfWidth and halfHeight
			// are read to center the panel.
			descriptionBg.setHitboxTo(descriptionBg.renderObject.renderRect);
			descriptionBg.X		= GameData.UIFRAME.Center.X - descriptionBg.halfWidth;
			descriptionBg.Y		= GameData.UIFRAME.Center.Y - descriptionBg.halfHeight;

			titleText			= NewTextObject("", "font/Menu_30pt", 0f, 0f, 0.1f);
			titleText.MaxLines	= 2;
			titleText.Align		= TextObject.Alignment.Center;
			titleText.TextboxWidth = 500;
			titleText.X			= descriptionBg.X + descriptionBg.halfWidth - titleText.HalfWidth;
			titleText.Y			= descriptionBg.Y + 160;

			descriptionText		= NewTextObject("", "font/Menu_14pt", 0f, 0f, 0.1f);
			descriptionText.MaxLines	= 3;
			descriptionText.Align = TextObject.Alignment.Center;
			descriptionText.Color = new Microsoft.Xna.Framework.Color(64, 41, 21);
			descriptionText.TextboxWidth = 400;
			descriptionText.X	= descriptionBg.X + descriptionBg.halfWidth - descriptionText.HalfWidth;
			descriptionText.Y	= titleText.Y + titleText.Height + 25;

			//
			// FOCUS GROUPS
			//
			entities.Add (_backPrompt);
		}

		public override void onShow (object args = null) {
			base.onShow (args);

			// args must be a boxed uint; any other type makes this cast throw.
			id						= (uint) args;

			titleText.Text			= Data.Name;
			// The X position is recomputed after the text changes, so the new width stays centered
			// on the panel.
			titleText.X				= descriptionBg.X + descriptionBg.halfWidth - titleText.HalfWidth;
			descriptionText.Text	= Data.Description;
			descriptionText.X		= descriptionBg.X + descriptionBg.halfWidth - descriptionText.HalfWidth;

			descriptionText.Y		= titleText.Y + titleText.Height + 25;

			// Back
			_backPrompt.X			= GameData.UIFRAME.Center.X - _backPrompt.halfWidth;
			_backPrompt.Y			= descriptionBg.Y + descriptionBg.Height - _backPrompt.Height - 20;
		}
	}
}
