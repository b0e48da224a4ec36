/*
 * Builds one projectile from a numeric type code. The constructor's switch fills local animation,
 * collision, speed and sheet values, and sets Bullet fields such as BulletPower, HitChar,
 * HitEnemy, BulletLife and SpeedMod; all of these then go into a single Sprite. The direction
 * passed in is scaled by the type's base speed and a small random factor, and it also decides the
 * sprite's horizontal flip. Each SpecialUpdate adds SpeedMod to the sprite speed before handing
 * over to Bullet, so types that set a SpeedMod change course over time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ChesterClean
{
    public class BulletPlain : Bullet
    {
        /// <summary>
        /// type selects a case in the switch below. v2Direction is multiplied into the speed
        /// without being normalised, so its length scales the final speed. For type 4 it must also
        /// equal one of eight exact vectors to get a matching rotation. iElementType is stored
        /// unchanged as ElementType.
        /// </summary>
        public BulletPlain(Vector2 location, int type, Vector2 v2Direction, int iElementType)
        {
            // Every animation, collision and speed value starts at zero and is set only by a
            // matching case. A type with no case, including anything above 40, reaches the Sprite
            // with zero frame size, a zero collision box and zero speed.
            int frame_first = 0, frame_last = 0, frame_row = 0, frame_delay = 0, frame_width = 0, frame_height = 0;
            int collide_width = 0, collide_height = 0, iSpeed = 0;
            // This is the default sheet; only cases that assign Game1.t2BulletsUser switch away
            // from it. The sheet is chosen apart from which side the bullet can hit: case 3 is
            // listed under enemy projectiles but uses the user sheet, and case 25 spares the
            // character but uses this sheet.
            Texture2D t2Bullet = Game1.t2Bullets;
            // Only case 4 changes the rotation. Every other type is drawn unrotated and relies on
            // the horizontal flip at the end of the constructor instead.
            float fRotation = 0.0f;
            float fActiveDist = 0.0f;
            Vector2 v2Origin = Vector2.Zero;

            // Every case sets the sprite origin to the frame centre using integer halves; for
            // example, a 128 by 64 frame gives (64, 32). Bullet fields that a case does not assign
            // keep whatever value Bullet starts them at.
            switch (type)
            {
                //Enemy projectiles
                case 0: //Cannonball
                    // This is the only type that assigns strHitSound; every other type keeps
                    // Bullet's own value. The rock in case 25 uses the same frames 0 to 3 of row 0
                    // at 64 pixels but hits different targets and falls.
                    BulletPower = 2;
                    frame_first = 0;
                    frame_last = 3;
                    frame_row = 0;
                    frame_delay = 5;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 20;
                    collide_height = 20;
                    iSpeed = 7;
                    HitEnemy = false;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    strHitSound = "sound_cannonballExplode";
                    break;
                case 1: //Bee Small
                    // Eight-frame animation using frames 8 to 15 of row 6 on the default sheet
                    // with a delay of 4. Its base speed of 4 becomes 3.6 or 4 after the random
                    // factor.
                    BulletPower = 3;
                    frame_first = 8;
                    frame_last = 15;
                    frame_row = 6;
                    frame_delay = 4;
                    frame_width = 32;
                    frame_height = 32;
                    collide_width = 15;
                    collide_height = 15;
                    iSpeed = 4;
                    HitEnemy = false;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 3: //enemyFB
                    // Matches playerDemo in case 9 in frames, sizes, collision box, speed and
                    // power, except that it reads row 0 instead of row 1. It clears HitChar and
                    // leaves HitEnemy at its Bullet value.
                    frame_first = 0;
                    frame_last = 5;
                    frame_row = 0;
                    frame_delay = 4;
                    frame_width = 128;
                    frame_height = 64;
                    collide_width = 30;
                    collide_height = 20;
                    iSpeed = 11;
                    HitChar = false;
                    BulletPower = 3;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 4: //enemyKnife
                    BulletPower = 2;
                    frame_first = 0;
                    frame_last = 1;
                    frame_row = 4;
                    frame_delay = 4;
                    frame_width = 64;
                    frame_height = 32;
                    collide_width = 12;
                    collide_height = 12;
                    iSpeed = 7;
                    HitChar = true;
                    // The knife is the one type aimed by rotation. Seven exact vectors map to
                    // steps of about 0.785 radians (a quarter of pi), starting at 0 for (-1, 0).
                    // The remaining diagonal (-0.75, 0.75), and any vector that matches none,
                    // falls to the last branch at about 5.495, the eighth step. Because these are
                    // exact float comparisons, a normalised diagonal such as (0.707, 0.707)
                    // matches nothing and takes that last branch.
                    if (v2Direction == new Vector2(-1, 0))
                        fRotation = 0.0f;
                    else if (v2Direction == new Vector2(-.75f, -.75f))
                        fRotation = 0.785f;
                    else if (v2Direction == new Vector2(0, -1))
                        fRotation = 1.57f;
                    else if (v2Direction == new Vector2(.75f, -.75f))
                        fRotation = 2.355f;
                    else if (v2Direction == new Vector2(1, 0))
                        fRotation = 3.14f;
                    else if (v2Direction == new Vector2(.75f, .75f))
                        fRotation = 3.9250002f;
                    else if (v2Direction == new Vector2(0, 1))
                        fRotation = 4.71f;
                    else
                        fRotation = 5.4950004f;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 5: //Man
                    // Two-frame loop (frames 2 and 3 of row 1) on tall 64 by 128 frames, with only
                    // an 18 by 18 collision box. HitChar is set true while HitEnemy keeps its
                    // Bullet value.
                    BulletPower = 3;
                    frame_first = 2;
                    frame_last = 3;
                    frame_row = 1;
                    frame_delay = 2;
                    frame_width = 64;
                    frame_height = 128;
                    collide_width = 18;
                    collide_height = 18;
                    iSpeed = 8;
                    HitChar = true;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 6: //Girl
                    // A half-width form of case 5: frames 4 and 5 of the same row on 32 by 64
                    // frames, with the same box and speed but power 2.
                    BulletPower = 2;
                    frame_first = 4;
                    frame_last = 5;
                    frame_row = 1;
                    frame_delay = 2;
                    frame_width = 32;
                    frame_height = 64;
                    collide_width = 18;
                    collide_height = 18;
                    iSpeed = 8;
                    HitChar = true;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 7: //hugeenemy
                    // Frames 3 and 4 of row 1 on 64-pixel squares. With a unit direction, its base
                    // speed of 10 gives a speed of 9 or 10.
                    BulletPower = 2;
                    frame_first = 3;
                    frame_last = 4;
                    frame_row = 1;
                    frame_delay = 2;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 18;
                    collide_height = 18;
                    iSpeed = 10;
                    HitChar = true;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                //Player projectiles
                case 8: //playerNapalm
                    // Identical to case 17 except that it reads row 0. frame_first equals
                    // frame_last, so only frame 12 is used. The 55 by 18 box covers most of the 64
                    // by 32 frame. Its speed of 25 is the highest base speed in the switch and
                    // becomes 22.5 or 25 after the random factor.
                    BulletPower = 2;
                    frame_first = 12;
                    frame_last = 12;
                    frame_row = 0;
                    frame_delay = 999;
                    frame_width = 64;
                    frame_height = 32;
                    collide_width = 55;
                    collide_height = 18;
                    iSpeed = 25;
                    HitChar = false;
                    HitEnemy = true;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 9: //playerDemo
                    // Six frames (0 to 5) on wide 128 by 64 frames of the user sheet. The 30 by 20
                    // collision box is far smaller than the drawn frame.
                    BulletPower = 3;
                    frame_first = 0;
                    frame_last = 5;
                    frame_row = 1;
                    frame_delay = 4;
                    frame_width = 128;
                    frame_height = 64;
                    collide_width = 30;
                    collide_height = 20;
                    iSpeed = 11;
                    HitChar = false;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 10: //Ice shard
                    // Cases 10, 11 and 12 each show a single still frame of the user sheet: frames
                    // 12, 13 and 14. This case uses row 1 while the other two use row 0, and power
                    // rises 2, 3, 4 across the three.
                    BulletPower = 2;
                    frame_first = 12;
                    frame_last = 12;
                    frame_row = 1;
                    frame_delay = 4;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 30;
                    collide_height = 30;
                    iSpeed = 11;
                    HitChar = false;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 11: //Ice shard small
                    // Despite the name, it has the same 64-pixel frame and 30 by 30 box as case
                    // 10; only the frame, row and power differ.
                    BulletPower = 3;
                    frame_first = 13;
                    frame_last = 13;
                    frame_row = 0;
                    frame_delay = 4;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 30;
                    collide_height = 30;
                    iSpeed = 11;
                    HitChar = false;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 12: //Ice shard giant
                    // The slowest of the three ice shards. Base speed 5 gives 4.5 or 5, against
                    // 9.9 or 11 for cases 10 and 11, and it carries their highest power.
                    BulletPower = 4;
                    frame_first = 14;
                    frame_last = 14;
                    frame_row = 0;
                    frame_delay = 4;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 30;
                    collide_height = 30;
                    iSpeed = 5;
                    HitChar = false;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 13: //Whirlwind
                    // SpeedMod (0, 0.2) is added on every SpecialUpdate, so the Y speed grows by 2
                    // every ten updates. With screen Y pointing down, a whirlwind fired straight
                    // up at 13 stops rising after 65 updates from this class's additions alone.
                    BulletPower = 3;
                    frame_first = 0;
                    frame_last = 5;
                    frame_row = 2;
                    frame_delay = 4;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 25;
                    collide_height = 25;
                    iSpeed = 13;
                    SpeedMod = new Vector2(0, .2f);
                    HitChar = false;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 14: //Shadow Shuriken
                    // Frames 0 to 5 of row 3 on the user sheet, with base speed 8 (7.2 or 8 after
                    // the random factor).
                    BulletPower = 2;
                    frame_first = 0;
                    frame_last = 5;
                    frame_row = 3;
                    frame_delay = 4;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 25;
                    collide_height = 25;
                    iSpeed = 8;
                    HitChar = false;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 15: //Electro
                    // Frames 6 to 11 of row 2: the second half of the row whose first six frames
                    // the whirlwind animates.
                    BulletPower = 2;
                    frame_first = 6;
                    frame_last = 11;
                    frame_row = 2;
                    frame_delay = 4;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 20;
                    collide_height = 20;
                    iSpeed = 11;
                    HitChar = false;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 16: //explody
                    // 32-pixel frames 12 to 17 on row 6 of the user sheet. The 20 by 20 box fills
                    // most of each frame.
                    BulletPower = 3;
                    frame_first = 12;
                    frame_last = 17;
                    frame_row = 6;
                    frame_delay = 4;
                    frame_width = 32;
                    frame_height = 32;
                    collide_width = 20;
                    collide_height = 20;
                    iSpeed = 11;
                    HitChar = false;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 17: //napalm
                    // The row 1 twin of case 8. Both set HitChar false and HitEnemy true
                    // explicitly.
                    BulletPower = 2;
                    frame_first = 12;
                    frame_last = 12;
                    frame_row = 1;
                    frame_delay = 999;
                    frame_width = 64;
                    frame_height = 32;
                    collide_width = 55;
                    collide_height = 18;
                    iSpeed = 25;
                    HitChar = false;
                    HitEnemy = true;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 18: //Fire Pillar
                    // First of a family (cases 18 and 26 to 29) that each show one still 64 by 32
                    // frame from row 14 of the user sheet. In that order they use frames 1 to 5,
                    // all at base speed 20 with a 20 by 20 box, and differ only in frame and
                    // power.
                    BulletPower = 1;
                    frame_first = 1;
                    frame_last = 1;
                    frame_row = 14;
                    frame_delay = 999;
                    frame_width = 64;
                    frame_height = 32;
                    collide_width = 20;
                    collide_height = 20;
                    iSpeed = 20;
                    HitChar = false;
                    HitEnemy = true;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 19: //Wind
                    // Its 40 by 40 collision box is larger than its 32 by 32 frame.
                    BulletPower = 1;
                    frame_first = 12;
                    frame_last = 12;
                    frame_row = 7;
                    frame_delay = 999;
                    frame_width = 32;
                    frame_height = 32;
                    collide_width = 40;
                    collide_height = 40;
                    iSpeed = 14;
                    HitChar = false;
                    HitEnemy = true;
                    t2Bullet = Game1.t2BulletsUser;
                    fActiveDist = 0f;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 20: //PlayerCarBomb
                    // Two frames, 12 and 13 on row 4, with a 50 by 40 box. Its power of 6 is
                    // matched only by case 30 and beaten only by case 31's 8.
                    BulletPower = 6;
                    frame_first = 12;
                    frame_last = 13;
                    frame_row = 4;
                    frame_delay = 4;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 50;
                    collide_height = 40;
                    iSpeed = 12;
                    HitChar = false;
                    HitEnemy = true;
                    t2Bullet = Game1.t2BulletsUser;
                    fActiveDist = 0f;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 21: //Star
                    // Launches at base speed 2, but SpeedMod adds 0.4 to the Y speed each update,
                    // so ten updates later the Y speed is 4 higher than at launch. Frames 14 and
                    // 15 sit next to the car bomb's 12 and 13 on the same row 4.
                    BulletPower = 5;
                    frame_first = 14;
                    frame_last = 15;
                    frame_row = 4;
                    frame_delay = 4;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 50;
                    collide_height = 40;
                    iSpeed = 2;
                    HitChar = false;
                    HitEnemy = true;
                    BulletPower = 5;
                    t2Bullet = Game1.t2BulletsUser;
                    fActiveDist = 0f;
                    SpeedMod = new Vector2(0, .4f);
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 22: //enemyMan
                    // Reuses case 5's frames, size and box but changes sides: HitChar false,
                    // HitEnemy true, power 2. It is one of the few types that set BulletLife, here
                    // to 10.
                    BulletPower = 2;
                    frame_first = 2;
                    frame_last = 3;
                    frame_row = 1;
                    frame_delay = 2;
                    frame_width = 64;
                    frame_height = 128;
                    collide_width = 18;
                    collide_height = 18;
                    iSpeed = 8;
                    HitChar = false;
                    HitEnemy = true;
                    BulletLife = 10;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 23: //enemyGirl
                    // Counterpart of case 6 on the same terms as case 22, with power 1 and
                    // BulletLife 3.
                    BulletPower = 1;
                    frame_first = 4;
                    frame_last = 5;
                    frame_row = 1;
                    frame_delay = 2;
                    frame_width = 32;
                    frame_height = 64;
                    collide_width = 18;
                    collide_height = 18;
                    iSpeed = 8;
                    HitChar = false;
                    HitEnemy = true;
                    BulletLife = 3;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 24: //Water
                    // Single frame 12 of row 2 on the user sheet, the frame right after the last
                    // electro frame, 11. Power is 4.
                    BulletPower = 4;
                    frame_first = 12;
                    frame_last = 12;
                    frame_row = 2;
                    frame_delay = 4;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 30;
                    collide_height = 30;
                    iSpeed = 11;
                    HitChar = false;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 25: //Rock
                    // Drawn from the default sheet like the cannonball, but launched at base speed
                    // 2 with SpeedMod (0, 0.5), the largest per-update change in the switch. A
                    // rock thrown straight up at speed 2 has lost all upward speed after 4
                    // updates.
                    frame_first = 0;
                    frame_last = 3;
                    frame_row = 0;
                    frame_delay = 5;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 20;
                    collide_height = 20;
                    iSpeed = 2;
                    SpeedMod = new Vector2(0, .5f);
                    BulletPower = 2;
                    HitEnemy = true;
                    HitChar = false;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 26: //ice
                    // Frame 2 of row 14, in the still-frame family that starts at case 18, with
                    // power 2.
                    BulletPower = 2;
                    frame_first = 2;
                    frame_last = 2;
                    frame_row = 14;
                    frame_delay = 999;
                    frame_width = 64;
                    frame_height = 32;
                    collide_width = 20;
                    collide_height = 20;
                    iSpeed = 20;
                    HitChar = false;
                    HitEnemy = true;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 27: //enemyFire
                    // Frame 3 of row 14, with the same power and speed as case 26.
                    BulletPower = 2;
                    frame_first = 3;
                    frame_last = 3;
                    frame_row = 14;
                    frame_delay = 999;
                    frame_width = 64;
                    frame_height = 32;
                    collide_width = 20;
                    collide_height = 20;
                    iSpeed = 20;
                    HitChar = false;
                    HitEnemy = true;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 28: //enemyWater
                    // Frame 4 of row 14, with power raised to 3.
                    BulletPower = 3;
                    frame_first = 4;
                    frame_last = 4;
                    frame_row = 14;
                    frame_delay = 999;
                    frame_width = 64;
                    frame_height = 32;
                    collide_width = 20;
                    collide_height = 20;
                    iSpeed = 20;
                    HitChar = false;
                    HitEnemy = true;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 29: //enemyWind
                    // Frame 5 of row 14, the last of the family, with power 3.
                    BulletPower = 3;
                    frame_first = 5;
                    frame_last = 5;
                    frame_row = 14;
                    frame_delay = 999;
                    frame_width = 64;
                    frame_height = 32;
                    collide_width = 20;
                    collide_height = 20;
                    iSpeed = 20;
                    HitChar = false;
                    HitEnemy = true;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 30: //playerBigKnife
                    // Single frame 15 of row 5, with power 6 and base speed 14 (12.6 or 14 after
                    // the random factor).
                    BulletPower = 6;
                    frame_first = 15;
                    frame_last = 15;
                    frame_row = 5;
                    frame_delay = 4;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 30;
                    collide_height = 30;
                    iSpeed = 14;
                    HitChar = false;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 31: //playerBigShuriken
                    // Same layout as case 30 but on row 0. It has the highest power in the switch,
                    // 8, and base speed 18.
                    BulletPower = 8;
                    frame_first = 15;
                    frame_last = 15;
                    frame_row = 0;
                    frame_delay = 4;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 30;
                    collide_height = 30;
                    iSpeed = 18;
                    HitChar = false;
                    t2Bullet = Game1.t2BulletsUser;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 32: //Wind Effect
                    // Eight-frame animation, frames 0 to 7 of row 10 with delay 5, and a 40 by 40
                    // box. Like case 19, it sets HitEnemy true and HitChar false.
                    BulletPower = 2;
                    frame_first = 0;
                    frame_last = 7;
                    frame_row = 10;
                    frame_delay = 5;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 40;
                    collide_height = 40;
                    iSpeed = 12;
                    HitChar = false;
                    HitEnemy = true;
                    t2Bullet = Game1.t2BulletsUser;
                    fActiveDist = 0f;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 33: //enemyNapalm
                    // Shares frames 8 to 15 of row 7 on the default sheet with case 40, but
                    // drifts: base speed 3 plus SpeedMod (0, 0.05), which adds 1 to the Y speed
                    // every 20 updates. It clears HitEnemy and leaves HitChar at its Bullet value.
                    BulletPower = 2;
                    frame_first = 8;
                    frame_last = 15;
                    frame_row = 7;
                    frame_delay = 4;
                    frame_width = 32;
                    frame_height = 32;
                    collide_width = 15;
                    collide_height = 15;
                    iSpeed = 3;
                    HitEnemy = false;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    SpeedMod = new Vector2(0, .05f);
                    break;
                case 34: //Napalm Fire
                    // Although it appears among the player types, it uses the default sheet and
                    // sets HitChar true. It animates frames 6 and 7 of row 2.
                    BulletPower = 3;
                    frame_first = 6;
                    frame_last = 7;
                    frame_row = 2;
                    frame_delay = 2;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 18;
                    collide_height = 18;
                    iSpeed = 8;
                    HitChar = true;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 35: //Snowman
                    // The largest frame in the switch at 128 by 128, with a 40 by 40 box. Its
                    // SpeedMod of 0.005 takes 200 updates to add 1 to the Y speed.
                    BulletPower = 3;
                    frame_first = 0;
                    frame_last = 5;
                    frame_row = 5;
                    frame_delay = 2;
                    frame_width = 128;
                    frame_height = 128;
                    collide_width = 40;
                    collide_height = 40;
                    iSpeed = 3;
                    HitChar = true;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    SpeedMod = new Vector2(0, .005f);
                    break;
                case 36: //Ghost
                    // Same tiny SpeedMod as the snowman, but with a 15 by 15 box on 64-pixel
                    // frames 0 to 5 of row 9 and base speed 8.
                    BulletPower = 3;
                    frame_first = 0;
                    frame_last = 5;
                    frame_row = 9;
                    frame_delay = 2;
                    frame_width = 64;
                    frame_height = 64;
                    collide_width = 15;
                    collide_height = 15;
                    iSpeed = 8;
                    HitChar = true;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    SpeedMod = new Vector2(0, .005f);
                    break;
                case 37: //bigFire
                    // Tall 64 by 128 frames, 8 and 9 of row 1, like cases 5 and 22, but at base
                    // speed 15 (13.5 or 15).
                    BulletPower = 3;
                    frame_first = 8;
                    frame_last = 9;
                    frame_row = 1;
                    frame_delay = 2;
                    frame_width = 64;
                    frame_height = 128;
                    collide_width = 18;
                    collide_height = 18;
                    iSpeed = 15;
                    HitChar = true;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 38: //SnowKnife
                    // Cases 38 and 39 match field for field (frames 14 to 19 of row 3, BulletLife
                    // 1, base speed 5). The difference is that this one adds SpeedMod (0, 0.15)
                    // each update and so arcs, while case 39 sets no SpeedMod.
                    BulletPower = 2;
                    BulletLife = 1;
                    frame_first = 14;
                    frame_last = 19;
                    frame_row = 3;
                    frame_delay = 5;
                    frame_width = 32;
                    frame_height = 32;
                    collide_width = 20;
                    collide_height = 20;
                    iSpeed = 5;
                    HitEnemy = false;
                    HitChar = true;
                    SpeedMod = new Vector2(0, .15f);
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 39: //Horizontal Blade
                    BulletPower = 2;
                    BulletLife = 1;
                    frame_first = 14;
                    frame_last = 19;
                    frame_row = 3;
                    frame_delay = 5;
                    frame_width = 32;
                    frame_height = 32;
                    collide_width = 20;
                    collide_height = 20;
                    iSpeed = 5;
                    HitEnemy = false;
                    HitChar = true;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
                case 40: //Horizontal Ray
                    // Same settings as case 39 except that it draws frames 8 to 15 of row 7, the
                    // animation case 33 also uses.
                    BulletPower = 2;
                    BulletLife = 1;
                    frame_first = 8;
                    frame_last = 15;
                    frame_row = 7;
                    frame_delay = 5;
                    frame_width = 32;
                    frame_height = 32;
                    collide_width = 20;
                    collide_height = 20;
                    iSpeed = 5;
                    HitEnemy = false;
                    HitChar = true;
                    v2Origin = new Vector2(frame_width / 2, frame_height / 2);
                    break;
            }

            //Create The Image
            Image = new Sprite(t2Bullet,
                               location,
                               frame_width,
                               frame_height,
                               frame_first,
                               frame_row,
                               0.002511f);
            // The Sprite constructor takes only the first frame and the row. The last frame and
            // the delay are therefore assigned here, on the new sprite.
            Image.FrameLast = frame_last;
            Image.FrameDelay = frame_delay;
            // Collision size is independent of the drawn frame. Most types use a box well inside
            // the frame, such as 20 by 20 inside the cannonball's 64 by 64.
            Image.CollideWidth = collide_width;
            Image.CollideHeight = collide_height;

            Image.DepthScroll = false;
            Image.Rotation = fRotation;
            Image.Origin = v2Origin;
            Image.ActiveDist = fActiveDist;
            Image.Collide = true;
            // If Next(2) gives 0 or 1, the factor is 0.9 or 1.0, so same-type shots vary slightly
            // in speed. For example, a cannonball (iSpeed 7) along (1, 0) gets (6.3, 0) or (7, 0),
            // and along (-0.75, -0.75) it gets (-4.725, -4.725) or (-5.25, -5.25).
            Image.Speed = iSpeed * ((Global.random.Next(2) + 9)/ 10.0f) * v2Direction;
            // ElementType is stored as given; nothing in this constructor checks it against the
            // type.
            ElementType = iElementType;

            // Sprites moving right are mirrored. The knife is left out because its rotation
            // already points it, and a direction with zero or negative X leaves the sprite
            // unflipped.
            if (Image.Speed.X > 0 && type != 4) Image.Effect = SpriteEffects.FlipHorizontally; else Image.Effect = SpriteEffects.None;
            
        }

        /// <summary>
        /// The speed change comes before the base update, so Bullet's update runs with the already
        /// adjusted speed. Because the SpeedMod is added once per call, it builds up over the
        /// bullet's life.
        /// </summary>
        public override void SpecialUpdate(Character chester)
        {
            Image.Speed += SpeedMod;
            base.SpecialUpdate(chester);
        }
    }
}
