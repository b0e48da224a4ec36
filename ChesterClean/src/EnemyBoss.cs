/*
 * Base class for boss enemies; it keeps a three-sprite life bar in step with damage. Each Hit goes
 * to Enemy first, and then the full bar's height is recomputed from the remaining Life. Draw shows
 * the icon and both bars only while the boss image is active, and it draws them before the boss
 * itself. Reset returns the boss to the Intro state, hidden, at its start position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ChesterClean
{
    public class EnemyBoss : Enemy
    {
        protected Sprite spLifeIcon;
        protected Sprite spLifeBarFull;
        protected Sprite spLifeBarEmpty;
        protected int iNextAction, iLocation, iActionCounter, iMovementCounter, iActionDelay, iMovementLength, iMovementBase;
        protected string strState = "Intro";
        protected string strAttack = "";

        public EnemyBoss(Vector2 v2Location, bool bSave)
            : base (v2Location)
        {
        }

        public virtual void UpdateHealthbar()
        {
            // The height runs from 13 (no life left) up to 189 (full life). For example, with
            // iStartLife 10 and Life 5, the height is 13 + (int)(5 * 17.6) = 101.
            spLifeBarFull.FrameHeight = 13 + (int)((Life > 0 ? Life : 0) * (176 / (float)iStartLife)); // empty once the last hit has taken it all
        }

        public override void Hit(int damage, Character chester, bool weakness, int iElementHitBy)
        {
            base.Hit(damage, chester, weakness, iElementHitBy);
            UpdateHealthbar();
        }

        public override void Reset()
        {
            // Only the state strings, visibility, position and the Dead flag are put back; Enemy's
            // own Reset is not called.
            strState = "Intro";
            strAttack = "";
            spImage.Active = false;
            spImage.Location = StartPos;
            Dead = false;
        }

        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            if (Image.Active)
            {
                spLifeIcon.Draw(spriteBatch, Color.White);
                spLifeBarFull.Draw(spriteBatch, Color.White);
                spLifeBarEmpty.Draw(spriteBatch, Color.White);
            }
            base.Draw(spriteBatch, cOverlay);
        }
    }
}
