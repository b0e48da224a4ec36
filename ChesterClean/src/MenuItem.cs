/*
 * One menu entry: name, image, target state string, a text or sprite description, a cash unlock
 * threshold and a demo-only lock. Draw shows a locked entry in black and scales the image only for
 * that one call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean {
	public class MenuItem {
		private string strName;
		private Sprite spImage;
		private Sprite spDesc;
		private string strDestState;

		public string Name { get { return strName; } set { strName = value; } }
		public bool DemoLock { get { return bDemoLock; } }
		public Sprite Image { get { return spImage; } set { spImage = value; } }
		public string Desc { get { return strDesc; } set { strDesc = value; } }
		public Sprite DescSprite { get { return spDesc; } set { spDesc = value; } }
		public int Unlock { get { return iUnlock; }  set { iUnlock = value; } }
		public string DestState { get { return strDestState; } set { strDestState = value; } }

		/// <summary>
		/// Only the six-argument constructor can set this.
		/// </summary>
		private bool bDemoLock = false;

		private string strDesc = "";
		/// <summary>
		/// Every constructor overwrites this 50; the text and plain sprite constructors set it to
		/// 0.
		/// </summary>
		private int iUnlock = 50;

		public MenuItem(string name, Sprite image, string destState, string desc) {
			spImage = image;
			strName = name;
			strDestState = destState;
			strDesc = desc;
			iUnlock = 0;
		}

		public MenuItem(string name, Sprite image, string destState, Sprite desc) {
			spImage = image;
			strName = name;
			strDestState = destState;
			spDesc = desc;
			iUnlock = 0;
		}

		public MenuItem(string name, Sprite image, string destState, Sprite desc, int unlock) {
			spImage = image;
			strName = name;
			strDestState = destState;
			spDesc = desc;
			iUnlock = unlock;
		}

		public MenuItem(string name, Sprite image, string destState, Sprite desc, int unlock, bool demoLock) {
			spImage = image;
			strName = name;
			strDestState = destState;
			spDesc = desc;
			bDemoLock = demoLock;
			iUnlock = unlock;
		}

		public void Draw(SpriteBatch spriteBatch, Color tint, Vector2 offset, float scale) {
			// Check if we can select it

			if (Global.iCash < iUnlock || (bDemoLock && Game1.bIsTrialMode)) {
				tint = Color.Black;
			}

			spImage.Scale = scale;
			spImage.Draw(spriteBatch, tint, offset);
			// Scale is put back to 1 so later draws of the same sprite are not scaled.
			spImage.Scale = 1; 
		}
	}
}
