/*
 * Projectile spawner shared by player weapons and enemies. Callers pass a player/enemy flag, a
 * type number, a power level, a CharacterBody direction, a spawn point and, for some types, an
 * explicit velocity. Player types go into bulletsUser or bulletsUserSpecial and enemy types into
 * bulletsEnemy. Each case offsets the spawn point, picks a velocity and bullet class, and may add
 * effects, screen shake through v2Shake, or sound. Many player types refuse to spawn while
 * bulletsUser already holds a set number of bullets, and the return value tells the caller whether
 * the shot went out.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using ChesterClean.Effects;

namespace ChesterClean
{
    public partial class Game1 : Game
    {
        /// <summary>
        /// Returns false when a bulletsUser cap blocks a player shot or when enemy type 14 finds
        /// its target behind it. A type with no matching case adds nothing and returns true.
        /// </summary>
        public static bool AddBullets(bool bUserBullet, int iType, int iBulletLevel, int iDirection, Vector2 v2Location, Vector2 v2BulletDirection, int iElementType)
        {
            Vector2 move;
            // Starts true, so a case without a cap or aim check reports success.
            bool bShoot = true;
            int iNum;
            float fRand;

            if (bUserBullet)
            {
                switch (iType)
                {
                    //Dog weapons
                    case 0:
                        // The caps count every bullet in bulletsUser, whatever its type, not just
                        // this weapon's shots.
                        if (bulletsUser.Count() < 3)
                        {
                            // The spawn point moves to the side being faced: x + 0 facing left, x
                            // + 40 facing right, both 38 px down.
                            if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                            {
                                v2Location += new Vector2(0, 38);
                                move = new Vector2(-1, 0);
                            }
                            else
                            {
                                v2Location += new Vector2(40, 38);
                                move = new Vector2(1, 0);
                            }

                            bulletsUser.Add(new BulletPlain(v2Location, Bullet.TYPE_DOG_NORMAL, move, iElementType));
                            SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "chester_normFire");
                        }
                        else
                            bShoot = false;

                        break;
                    case 1:
                        // The claw allows four live bullets and, unlike the other capped cases,
                        // leaves at once with false.
                        if (bulletsUser.Count() < 4)
                        {
                            if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                                move = new Vector2(-1, 0);
                            else
                                move = new Vector2(1, 0);

                            v2Location += new Vector2(10, 14);
                            bulletsUser.Add(new BulletPlain(v2Location, Bullet.TYPE_DOG_CLAW, move, iElementType));
                            SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "chester_bitLazer");
                        }
                        else
                            return false;

                        break;
                    case 2://Sniff
                        // Sniff adds to bulletsUserSpecial with no cap and no sound.
                        bulletsUserSpecial.Add(new BulletOrbitBit(v2Location, iBulletLevel, iElementType));
                        break;
                    case 3:
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                        {
                            move = new Vector2(-1, 0);
                            // Tail start: 42 px right and 28 px down facing left, 25 px right and
                            // 28 px down facing right.
                            v2Location += new Vector2(49- 7, 17 + 11);
                        }
                        else
                        {
                            move = new Vector2(1, 0);
                            v2Location += new Vector2(25, 17+11);
                        }

                        bulletsUserSpecial.Add(new BulletPlain(v2Location, Bullet.TYPE_DOG_TAIL, move, iElementType));
                        break;
                    case 4:
                        if (bulletsUser.Count() < 3)
                        {
                            if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                            {
                                move = new Vector2(-1, 0);
                                v2Location += new Vector2(0, 48);
                            }
                            else
                            {
                                move = new Vector2(1, 0);
                                v2Location += new Vector2(45, 48);
                            }

                            // Levels 0 to 3 pick the beam type. Higher levels add effects and
                            // shake (5 at level 2, 15 at level 3). A level outside 0-3 adds no
                            // bullet but still plays the sound and returns true.
                            if (iBulletLevel == 0)
                                bulletsUser.Add(new BulletPlain(v2Location, Bullet.TYPE_DOG_BEAM1, move, iElementType));
                            else if (iBulletLevel == 1)
                            {
                                AddEffect((int)Effect.TYPE_DOG_BEAM1, v2Location);
                                bulletsUser.Add(new BulletPlain(v2Location, Bullet.TYPE_DOG_BEAM2, move, iElementType));
                            }
                            else if (iBulletLevel == 2)
                            {
                                AddEffect((int)Effect.TYPE_DOG_BEAM1, v2Location);
                                AddEffect((int)Effect.TYPE_DOG_BEAM1, v2Location);
                                v2Shake = new Vector2(5, 5);
                                bulletsUser.Add(new BulletPlain(v2Location, Bullet.TYPE_DOG_BEAM3, move, iElementType));
                            }
                            else if (iBulletLevel == 3)
                            {
                                AddEffect((int)Effect.TYPE_DOG_BEAM2, v2Location);
                                v2Shake = new Vector2(15, 15);
                                bulletsUser.Add(new BulletPlain(v2Location, Bullet.TYPE_DOG_BEAM4, move, iElementType));
                            }

                            SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "fire");
                        }
                        else
                            bShoot = false;

                        break;
                    case 5: // Lcd fire breath
                        // Fire breath allows five live bullets. It spawns 15 px left or 65 px
                        // right, and 49 px down (4.9 * 10).
                        if (bulletsUser.Count() < 5)
                        {
                            if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                            {
                                move = new Vector2(-1, 0);
                                v2Location.X -= 15;
                            }
                            else
                            {
                                move = new Vector2(1, 0);
                                v2Location.X += 65;
                            }
                            v2Location.Y += 4.9f * 10;
                            bulletsUser.Add(new BulletLcd(v2Location, 0, move, iElementType));
                        }
                        else
                            bShoot = false;
                        break;
                    case 6:
                        if (bulletsUser.Count() < 3)
                        {
                            if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                                move = new Vector2(-1, 0);
                            else
                                move = new Vector2(1, 0);

                            v2Location += new Vector2(20, 25);
                            bulletsUser.Add(new BulletBounce(v2Location, Bullet.TYPE_CAT_LAZER, move, iElementType));
                            SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "chegami_attack");
                        }
                        else
                            bShoot = false;

                        break;
                    case 7:
                        if (bulletsUser.Count() < 3)
                        {
                            if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                                move = new Vector2(-1, 0);
                            else
                                move = new Vector2(1, 0);

                            v2Location += new Vector2(32, 32);

                            // Levels 2 to 5 map to claw types; any other level leaves the type
                            // number at 0.
                            iNum = 0;
                            if (iBulletLevel == 2)
                                iNum = Bullet.TYPE_DOG_CLAW2;
                            else if (iBulletLevel == 3)
                                iNum = Bullet.TYPE_DOG_CLAW3;
                            else if (iBulletLevel == 4)
                                iNum = Bullet.TYPE_DOG_CLAW4;
                            else if (iBulletLevel == 5)
                                iNum = Bullet.TYPE_DOG_CLAW5;

                            bulletsUser.Add(new BulletBounce(v2Location, iNum, move, iElementType));
                            SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "chesty_attack");
                        }
                        else
                            bShoot = false;

                        break;
                    case 8:
                        if (bulletsUser.Count() < 3)
                        {
                            if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                                move = new Vector2(-1, 0);
                            else
                                move = new Vector2(1, 0);

                            // Uses the same level mapping as the claw with boomerang types, and
                            // the (16, 32) shift is applied inside the constructor call.
                            iNum = 0;
                            if (iBulletLevel == 2)
                                iNum = Bullet.TYPE_GENT_ATTACK2;
                            else if (iBulletLevel == 3)
                                iNum = Bullet.TYPE_GENT_ATTACK3;
                            else if (iBulletLevel == 4)
                                iNum = Bullet.TYPE_GENT_ATTACK4;
                            else if (iBulletLevel == 5)
                                iNum = Bullet.TYPE_GENT_ATTACK5;

                            bulletsUser.Add(new BulletBoomerang(v2Location + new Vector2(16, 32), iNum, move, iElementType));
                            SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "gent_attack");
                        }
                        else
                            bShoot = false;
                        break;
                    case 9:
                        if (bulletsUser.Count() < 3)
                        {
                            if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                            {
                                v2Location += new Vector2(11, 30);
                                move = new Vector2(-1, -0.75f);
                            }
                            else
                            {
                                v2Location += new Vector2(15, 30);
                                move = new Vector2(1, -0.75f);
                            }

                            // Levels up to 2 give the plain mime attack, 3 the block, and 4 or
                            // more the clone. The velocity rises 0.75 for each unit sideways.
                            iNum = Bullet.TYPE_MIME_ATTACK;
                            if (iBulletLevel == 3)
                                iNum = Bullet.TYPE_MIME_BLOCK;
                            else if (iBulletLevel >= 4)
                                iNum = Bullet.TYPE_MIME_CLONE;

                            bulletsUser.Add(new BulletBounce(v2Location, iNum, move, iElementType));
                            SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "mime_attack");
                        }
                        else
                            bShoot = false;
                        break;
                    case 10://Mime special
                        if (bulletsUser.Count() < 3)
                        {
                            if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                                move = new Vector2(-1, 0);
                            else
                                move = new Vector2(1, 0);

                            v2Location += new Vector2(15, 18);
                            bulletsUser.Add(new BulletPlain(v2Location, Bullet.TYPE_MIME_SPECIAL, move, iElementType));
                        }
                        else
                            bShoot = false;
                        break;
                    case 11:
                        if (bulletsUser.Count() < 3)
                        {
                            if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                            {
                                v2Location += new Vector2(0, 44);
                                move = new Vector2(-1, 0);
                            }
                            else
                            {
                                v2Location += new Vector2(30, 44);
                                move = new Vector2(1, 0);
                            }

                            // Level 0 or 4 and up gives the base LCD attack, 1 or 2 the second,
                            // and 3 the third; case 34 repeats this mapping.
                            iNum = Bullet.TYPE_LCD_ATTACK;
                            if (iBulletLevel == 1 || iBulletLevel == 2)
                                iNum = Bullet.TYPE_LCD_ATTACK2;
                            else if (iBulletLevel == 3)
                                iNum = Bullet.TYPE_LCD_ATTACK3;

                            bulletsUser.Add(new BulletBounce(v2Location, iNum, move, iElementType));
                            SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "chester_lcdAttack");
                        }
                        else
                            bShoot = false;
                        break;
                    case 12:
                        if (bulletsUser.Count() < 3)
                        {
                            if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                            {
                                // Facing left, this shot starts 50 px left of the caller's point.
                                v2Location += new Vector2(-50, 9);
                                move = new Vector2(-1, 0);
                            }
                            else
                            {
                                v2Location += new Vector2(0, 9);
                                move = new Vector2(1, 0);
                            }

                            bulletsUser.Add(new BulletPlain(v2Location, Bullet.TYPE_DOG_21LAZER, move, iElementType));
                            SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "chester_normFire");
                        }
                        else
                            bShoot = false;

                        break;
                    case 13:
                        if (bulletsUser.Count() < 3)
                        {
                            SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "ship_bombDrop");
                            // The mine bomb takes its velocity from v2BulletDirection and ignores
                            // iDirection.
                            bulletsUser.Add(new BulletBomb(v2Location, Bullet.TYPE_SHIP_MINE_BOMB, v2BulletDirection, iElementType));
                        }
                        else
                            bShoot = false;
                        break;
                    case 14:// Mime call in bit
                        // Recalling the mime first sets BulletLife to 0 on each bullet already in
                        // bulletsUserSpecial, whatever kind it is. The Add comes after the loop
                        // because adding during a foreach would invalidate the enumerator. Cases
                        // 15 and 20 follow the same order.
                        foreach (Bullet item in bulletsUserSpecial)
                        {
                            item.BulletLife = 0;
                        }
                        SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "chester_clockOn");
                        bulletsUserSpecial.Add(new BulletOrbitMime(v2Location, iBulletLevel, iElementType));
                        break;

                    case 15://Lcd gears
                        foreach (Bullet item in bulletsUserSpecial)
                        {
                            item.BulletLife = 0;
                        }
                        // Levels 1 to 4 give three or four gears at that level, with start values
                        // evenly spaced: 112 apart for three, 84 apart for four. Any other level,
                        // 0 included, gives five level-5 gears spaced 67 apart.
                        if (iBulletLevel == 1)
                        {
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 0, 1, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 112, 1, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 224, 1, iElementType));
                        }
                        else if (iBulletLevel == 2)
                        {
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 0, 2, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 84, 2, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 168, 2, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 252, 2, iElementType));
                        }
                        else if (iBulletLevel == 3)
                        {
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 0, 3, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 84, 3, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 168, 3, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 252, 3, iElementType));
                        }
                        else if (iBulletLevel == 4)
                        {
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 0, 4, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 84, 4, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 168, 4, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 252, 4, iElementType));
                        }
                        else
                        {
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 0, 5, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 67, 5, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 134, 5, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 201, 5, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 268, 5, iElementType));
                        }
                        SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "chester_lcdGearSummon");
                        break;
                    case 16://tank
                        // Tank gun spawn jitter is Next(-5, 5), -5 to 4 px per axis. SpeedMod X is
                        // Next(-1, 1) / 25, so -0.04 or 0, and Y is Next(0, 2) / 25, so 0 or 0.04.
                        // bulletsUser[Count - 1] is the bullet just added.
                        bulletsUser.Add(new BulletPlain(v2Location + new Vector2(Global.random.Next(-5, 5), Global.random.Next(-5, 5)), Bullet.TYPE_TANK_NORMAL, v2BulletDirection, iElementType));
                        bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(Global.random.Next(-1, 1) / 25.0f, Global.random.Next(0, 2) / 25.0f);
                        // Power becomes 3 at level 3 and 2 at level 2; other levels keep the
                        // bullet's own value.
                        if (iBulletLevel == 3)
                            bulletsUser[bulletsUser.Count() - 1].BulletPower = 3;
                        else if (iBulletLevel == 2)
                            bulletsUser[bulletsUser.Count() - 1].BulletPower = 2;
                        SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "chester_tankGun");
                        SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "chester_tankShell");
                        break;
                    case 17://tank
                        bulletsUser.Add(new BulletPlain(v2Location, Bullet.TYPE_TANK_SPECIAL, v2BulletDirection, iElementType));
                        // Special cannon power is 7 at level 2 and 9 at level 3, and an effect is
                        // added at the spawn point.
                        if (iBulletLevel == 2)
                            bulletsUser[bulletsUser.Count() - 1].BulletPower = 7;
                        else if (iBulletLevel == 3)
                            bulletsUser[bulletsUser.Count() - 1].BulletPower = 9;
                        SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "chester_tankSpecialCannon");
                        AddEffect((int)Effect.TYPE_TANK_SPECIAL, v2Location);
                        break;
                    case 18://tank
                        bulletsUser.Add(new BulletBomb(v2Location, Bullet.TYPE_TANK_CANCEL, v2BulletDirection, iElementType));
                        // Cancel bomb power is 6 at level 2 and 8 at level 3.
                        if (iBulletLevel == 2)
                            bulletsUser[bulletsUser.Count() - 1].BulletPower = 6;
                        else if (iBulletLevel == 3)
                            bulletsUser[bulletsUser.Count() - 1].BulletPower = 8;

                        AddEffect((int)Effect.TYPE_DOG_BEAM1, v2Location);
                        break;
                    case 19://tank
                        // Four big shells: two from the point going each way, and two lower ones,
                        // one starting 30 px left going right and one 50 px right going left.
                        // Shake 20.
                        v2Shake = new Vector2(20, 20);
                        bulletsUser.Add(new BulletPlain(v2Location, Bullet.TYPE_TANK_BIG1, new Vector2(1, 0), iElementType));
                        bulletsUser.Add(new BulletPlain(v2Location, Bullet.TYPE_TANK_BIG1, new Vector2(-1, 0), iElementType));
                        bulletsUser.Add(new BulletPlain(v2Location + new Vector2(-30, 32), Bullet.TYPE_TANK_BIG2, new Vector2(1, 0), iElementType));
                        bulletsUser.Add(new BulletPlain(v2Location + new Vector2(50, 32), Bullet.TYPE_TANK_BIG2, new Vector2(-1, 0), iElementType));
                        break;
                    case 20:// Bit call in
                        foreach (Bullet item in bulletsUserSpecial)
                        {
                            item.BulletLife = 0;
                        }
                        // The new bit is placed 50 px up and left of the caller's point.
                        bulletsUserSpecial.Add(new BulletOrbitBit(v2Location - new Vector2(50, 50), iBulletLevel, iElementType));
                        SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "chester_bitSummon");
                        break;
                    case 21:
                        // Cases 21, 22 and 24 share these offsets; case 23 uses 27 and 41 px.
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                        {
                            move = new Vector2(-1, 0);
                            v2Location += new Vector2(33, 17 + 11);
                        }
                        else
                        {
                            move = new Vector2(1, 0);
                            v2Location += new Vector2(34, 17 + 11);
                        }

                        bulletsUserSpecial.Add(new BulletPlain(v2Location, Bullet.TYPE_CAT_LITTER, move, iElementType));
                        break;
                    case 22:
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                        {
                            move = new Vector2(-1, 0);
                            v2Location += new Vector2(33, 17 + 11);
                        }
                        else
                        {
                            move = new Vector2(1, 0);
                            v2Location += new Vector2(34, 17 + 11);
                        }

                        bulletsUserSpecial.Add(new BulletPlain(v2Location, Bullet.TYPE_CAT_CALL, move, iElementType));
                        break;
                    case 23:
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                        {
                            move = new Vector2(-1, 0);
                            v2Location += new Vector2(27, 17 + 11);
                        }
                        else
                        {
                            move = new Vector2(1, 0);
                            v2Location += new Vector2(41, 17 + 11);
                        }

                        bulletsUserSpecial.Add(new BulletPlain(v2Location, Bullet.TYPE_CAT_STAFF, move, iElementType));
                        break;
                    case 24:
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                        {
                            move = new Vector2(-1, 0);
                            v2Location += new Vector2(33, 17 + 11);
                        }
                        else
                        {
                            move = new Vector2(1, 0);
                            v2Location += new Vector2(34, 17 + 11);
                        }

                        bulletsUserSpecial.Add(new BulletPlain(v2Location, Bullet.TYPE_CAT_MIRROR, move, iElementType));
                        break;
                    case 25:
                        // The cap checks bulletsUser while the circle bomb goes into
                        // bulletsUserSpecial. Level 2 maps to CIRCLE3, and a level outside 1-5
                        // adds nothing but still plays the sound and returns true.
                        if (bulletsUser.Count() < 3)
                        {
                            SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "chegami_attack");

                            if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                                move = new Vector2(-1, 0);
                            else
                                move = new Vector2(1, 0);

                            v2Location += new Vector2(20, 25);

                            if (iBulletLevel == 1)
                                bulletsUserSpecial.Add(new BulletBomb(v2Location, Bullet.TYPE_CAT_CIRCLE1, move, iElementType));
                            else if (iBulletLevel == 2)
                                bulletsUserSpecial.Add(new BulletBomb(v2Location, Bullet.TYPE_CAT_CIRCLE3, move, iElementType));
                            else if (iBulletLevel == 3)
                                bulletsUserSpecial.Add(new BulletBomb(v2Location, Bullet.TYPE_CAT_CIRCLE4, move, iElementType));
                            else if (iBulletLevel == 4)
                                bulletsUserSpecial.Add(new BulletBomb(v2Location, Bullet.TYPE_CAT_CIRCLE5, move, iElementType));
                            else if (iBulletLevel == 5)
                                bulletsUserSpecial.Add(new BulletBomb(v2Location, Bullet.TYPE_CAT_CIRCLE6, move, iElementType));
                        }
                        else
                            bShoot = false;
                        break;
                    case 26:
                         // Five bouncers fanned over the upper half (left, up-left, up, up-right,
                         // right), 0.4 per axis, uncapped and with no direction input.
                         bulletsUser.Add(new BulletBounce(v2Location, Bullet.TYPE_CAT_BOUNCE1, new Vector2(-0.4f, 0), iElementType));
                         bulletsUser.Add(new BulletBounce(v2Location, Bullet.TYPE_CAT_BOUNCE1, new Vector2(-0.4f, -0.4f), iElementType));
                         bulletsUser.Add(new BulletBounce(v2Location, Bullet.TYPE_CAT_BOUNCE1, new Vector2(0, -0.4f), iElementType));
                         bulletsUser.Add(new BulletBounce(v2Location, Bullet.TYPE_CAT_BOUNCE1, new Vector2(0.4f, -0.4f), iElementType));
                         bulletsUser.Add(new BulletBounce(v2Location, Bullet.TYPE_CAT_BOUNCE1, new Vector2(0.4f, 0), iElementType));
                        break;
                    case 27:
                        // Four-way mapping: any value other than up, right or down fires left.
                        if (iDirection == (int)CharacterBody.DIRECTION_UP)
                            move = new Vector2(0, -1);
                        else if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                            move = new Vector2(1, 0);
                        else if (iDirection == (int)CharacterBody.DIRECTION_DOWN)
                            move = new Vector2(0, 1);
                        else
                            move = new Vector2(-1, 0);
                        bulletsUser.Add(new BulletBomb(v2Location, Bullet.TYPE_CAT_BOMB2, move, iElementType));
                        break;
                    case 28:
                        bulletsUser.Add(new BulletBounce(v2Location, Bullet.TYPE_CAT_BOUNCE1, new Vector2(-0.4f, -0.4f), iElementType));
                        bulletsUser.Add(new BulletBounce(v2Location, Bullet.TYPE_CAT_BOUNCE1, new Vector2(0.4f, -0.4f), iElementType));
                        break;
                    case 29:
                        if (bulletsUser.Count() < 3)
                        {
                            // iNum starts at 5 for levels other than 2 to 5.
                            iNum = 5;
                            if (iBulletLevel == 2)
                                iNum = Bullet.TYPE_TANK_NORMAL2;
                            else if (iBulletLevel == 3)
                                iNum = Bullet.TYPE_TANK_NORMAL3;
                            else if (iBulletLevel == 4)
                                iNum = Bullet.TYPE_TANK_NORMAL4;
                            else if (iBulletLevel == 5)
                                iNum = Bullet.TYPE_TANK_NORMAL5;

                            // The spawn shifts 22 px left and 32 px up, and the velocity comes
                            // from v2BulletDirection.
                            v2Location += new Vector2(-22, -32);
                            bulletsUser.Add(new BulletBounce(v2Location, iNum, v2BulletDirection, iElementType));
                            bShoot = true;

                            SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "chester_normFire");
                        }
                        else
                            bShoot = false;
                        break;
                    case 30:
                        if (bulletsUser.Count() < 3)
                        {
                            iNum = 5;
                            if (iBulletLevel == 2)
                                iNum = Bullet.TYPE_TANK_NORMAL2;
                            else if (iBulletLevel == 3)
                                iNum = Bullet.TYPE_TANK_NORMAL3;
                            else if (iBulletLevel == 4)
                                iNum = Bullet.TYPE_TANK_NORMAL4;
                            else if (iBulletLevel == 5)
                                iNum = Bullet.TYPE_TANK_NORMAL5;

                            v2Location += new Vector2(-22, -32);

                            // Five-way fan from left through up to right. Each bullet gets
                            // SpeedMod (0, 0.3) right after it is added, reached as the last item
                            // in bulletsUser. The cap is checked only before the fan, so one call
                            // can take bulletsUser from 2 to 7.
                            bulletsUser.Add(new BulletBounce(v2Location, iNum, new Vector2(-0.5f, 0), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iNum, new Vector2(-0.35f, -0.35f), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iNum, new Vector2(0, -0.4f), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iNum, new Vector2(0.35f, -0.35f), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iNum, new Vector2(0.5f, 0), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            AddEffect((int)Effect.TYPE_DOG_BEAM2, v2Location);

                            bShoot = true;
                        }
                        else
                            bShoot = false;
                        break;
                    case 31:
                        if (bulletsUser.Count() < 3)
                        {
                            iNum = 0;
                            if (iBulletLevel == 2)
                                iNum = Bullet.TYPE_DOG_CLAW2;
                            else if (iBulletLevel == 3)
                                iNum = Bullet.TYPE_DOG_CLAW3;
                            else if (iBulletLevel == 4)
                                iNum = Bullet.TYPE_DOG_CLAW4;
                            else if (iBulletLevel == 5)
                                iNum = Bullet.TYPE_DOG_CLAW5;

                            v2Location += new Vector2(-22, -32);

                            // Same fan and SpeedMod as case 30, with the claw types chosen as in
                            // case 7, plus a flash effect and two sounds.
                            bulletsUser.Add(new BulletBounce(v2Location, iNum, new Vector2(-0.5f, 0), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iNum, new Vector2(-0.35f, -0.35f), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iNum, new Vector2(0, -0.4f), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iNum, new Vector2(0.35f, -0.35f), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iNum, new Vector2(0.5f, 0), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);

                            AddEffect((int)Effect.TYPE_FRAG_FLASH, v2Location);

                            bShoot = true;

                            SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "explode");
                            SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "chesty_attack");
                        }
                        else
                            bShoot = false;
                        break;
                    case 32:
                        if (bulletsUser.Count() < 3)
                        {
                            iNum = 0;
                            if (iBulletLevel == 2)
                                iNum = Bullet.TYPE_GENT_ATTACK2;
                            else if (iBulletLevel == 3)
                                iNum = Bullet.TYPE_GENT_ATTACK3;
                            else if (iBulletLevel == 4)
                                iNum = Bullet.TYPE_GENT_ATTACK4;
                            else if (iBulletLevel == 5)
                                iNum = Bullet.TYPE_GENT_ATTACK5;

                            v2Location += new Vector2(-22, -32);

                            // Five boomerangs; the middle one leans right at (0.2, -0.8) instead
                            // of going straight up.
                            bulletsUser.Add(new BulletBoomerang(v2Location, iNum, new Vector2(-1.0f, 0), iElementType));
                            bulletsUser.Add(new BulletBoomerang(v2Location, iNum, new Vector2(-0.75f, -0.75f), iElementType));
                            bulletsUser.Add(new BulletBoomerang(v2Location, iNum, new Vector2(0.2f, -0.8f), iElementType));
                            bulletsUser.Add(new BulletBoomerang(v2Location, iNum, new Vector2(0.75f, -0.75f), iElementType));
                            bulletsUser.Add(new BulletBoomerang(v2Location, iNum, new Vector2(1, 0), iElementType));

                            AddEffect((int)Effect.TYPE_DOG_BEAM2, v2Location);

                            bShoot = true;

                            SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "gent_special");
                        }
                        else
                            bShoot = false;
                        break;
                    case 33:
                        if (bulletsUser.Count() < 3)
                        {
                            // Levels 1-2 give the mine bomb, 3 the box, and others the plain mine.
                            // It always starts moving left.
                            iNum = Bullet.TYPE_LCD_MINE;
                            if (iBulletLevel == 1 || iBulletLevel == 2)
                                iNum = Bullet.TYPE_LCD_MINE_BOMB;
                            else if (iBulletLevel == 3)
                                iNum = Bullet.TYPE_LCD_MINE_BOX;

                            bulletsUser.Add(new BulletBomb(v2Location, iNum, new Vector2(-1.0f, 0), iElementType));

                            AddEffect((int)Effect.TYPE_DOG_BEAM2, v2Location);
                            SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "chester_blockMinePlace");

                            bShoot = true;
                        }
                        else
                            bShoot = false;
                        break;
                    case 34://LCD bump effect
                        // Bump burst: starts 32 px up and left and sends four bouncers left, up,
                        // right and down. It has no cap.
                        v2Location -= new Vector2(32, 32);
                        iNum = Bullet.TYPE_LCD_ATTACK;
                        if (iBulletLevel == 1 || iBulletLevel == 2)
                            iNum = Bullet.TYPE_LCD_ATTACK2;
                        else if (iBulletLevel == 3)
                            iNum = Bullet.TYPE_LCD_ATTACK3;

                        bulletsUser.Add(new BulletBounce(v2Location, iNum, new Vector2(-1.0f, 0), iElementType));
                        bulletsUser.Add(new BulletBounce(v2Location, iNum, new Vector2(0, -1), iElementType));
                        bulletsUser.Add(new BulletBounce(v2Location, iNum, new Vector2(1, 0), iElementType));
                        bulletsUser.Add(new BulletBounce(v2Location, iNum, new Vector2(0, 1), iElementType));

                        bShoot = true;
                        break;
                }
            }
            else// enemy bullets
            {
                switch (iType)
                {
                    case 0:
                        // Left, right and down shift the start and set a unit velocity; any other
                        // value, DIRECTION_UP included, fires up from 24 px left and 32 px above.
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                        {
                            v2Location += new Vector2(-8, 8);
                            move = new Vector2(-1, 0);
                        }
                        else if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                        {
                            v2Location += new Vector2(8, 8);
                            move = new Vector2(1, 0);
                        }
                        else if (iDirection == (int)CharacterBody.DIRECTION_DOWN)
                        {
                            v2Location += new Vector2(-24, 0);
                            move = new Vector2(0, 1);
                        }
                        else
                        {
                            v2Location += new Vector2(-24, -32);
                            move = new Vector2(0, -1);
                        }

                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_NORMAL, move, iElementType));

                        break;
                    case 1://spread shot
                        // Three-way spread around the facing axis. The diagonals have length √2
                        // against 1 for the centre shot. Any value other than up, right or down
                        // spreads left.
                        if (iDirection == (int)CharacterBody.DIRECTION_UP)
                        {
                            bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_SPREAD, new Vector2(-1, -1), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_SPREAD, new Vector2(0, -1), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_SPREAD, new Vector2(1, -1), iElementType));
                        }
                        else if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                        {
                            bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_SPREAD, new Vector2(1, -1), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_SPREAD, new Vector2(1, 0), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_SPREAD, new Vector2(1, 1), iElementType));
                        }
                        else if (iDirection == (int)CharacterBody.DIRECTION_DOWN)
                        {
                            bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_SPREAD, new Vector2(-1, 1), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_SPREAD, new Vector2(0, 1), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_SPREAD, new Vector2(1, 1), iElementType));
                        }
                        else
                        {
                            bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_SPREAD, new Vector2(-1, -1), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_SPREAD, new Vector2(-1, 0), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_SPREAD, new Vector2(-1, 1), iElementType));
                        }
                        // The sound is panned by the spawn X plus the level offset, like the other
                        // enemy sounds.
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_mally", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 2:
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                            move = new Vector2(-1, 0);
                        else if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                            move = new Vector2(1, 0);
                        else if (iDirection == (int)CharacterBody.DIRECTION_DOWN)
                            move = new Vector2(0, 1);
                        else
                            move = new Vector2(0, -1);
                        break;
                    case 3:
                        // Flame takes no direction; BulletFlame gets only the position and
                        // element.
                        bulletsEnemy.Add(new BulletFlame(v2Location, iElementType));
                        SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "enemy_flamethrower");
                        break;
                    case 4:
                        // Horizontal only: any value other than left starts right.
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                            move = new Vector2(-1, 0);
                        else
                            move = new Vector2(1, 0);
                        bulletsEnemy.Add(new BulletHoming(v2Location, Bullet.TYPE_LAZER_HOMING, move, iElementType));
                        break;
                    case 5:
                        // Seven-way burst: straight left, right and down plus four diagonals at
                        // 0.75; straight up is not among them. Cases 26 and 29 repeat the pattern
                        // with other bullet types.
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER, new Vector2(-0.75f, -0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER, new Vector2(-1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER, new Vector2(-0.75f, 0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER, new Vector2(0, 1), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER, new Vector2(0.75f, -0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER, new Vector2(1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER, new Vector2(0.75f, 0.75f), iElementType));
                        break;
                    case 6:
                        // Same four-way choice at speed 2.
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                            move = new Vector2(-2, 0);
                        else if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                            move = new Vector2(2, 0);
                        else if (iDirection == (int)CharacterBody.DIRECTION_DOWN)
                            move = new Vector2(0, 2);
                        else
                            move = new Vector2(0, -2);
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_SPIRIT_BULLET, move, iElementType));
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 7:
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                            move = new Vector2(-1, 0);
                        else if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                            move = new Vector2(1, 0);
                        else if (iDirection == (int)CharacterBody.DIRECTION_DOWN)
                            move = new Vector2(0, 1);
                        else
                            move = new Vector2(0, -1);
                        bulletsEnemy.Add(new BulletHoming(v2Location, Bullet.TYPE_LAZER_HOMING_SLOW, move, iElementType));
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_greenHopper", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 8:
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                            move = new Vector2(-1, 0);
                        else if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                            move = new Vector2(1, 0);
                        else if (iDirection == (int)CharacterBody.DIRECTION_DOWN)
                            move = new Vector2(0, 1);
                        else
                            move = new Vector2(0, -1);
                        bulletsEnemy.Add(new BulletHoming(v2Location, Bullet.TYPE_LAZER_HOMING_80, move, iElementType));
                        break;
                    case 9:
                        // Ground shockwave: normal claws 32 px down going both ways, and big claws
                        // 64 px down, the right-going one from 30 px left and the left-going one
                        // from 50 px right. Shake 10.
                        bulletsEnemy.Add(new BulletPlain(v2Location + new Vector2(0, 32), Bullet.TYPE_CLAW_NORMAL, new Vector2(1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location + new Vector2(0, 32), Bullet.TYPE_CLAW_NORMAL, new Vector2(-1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location + new Vector2(-30, 64), Bullet.TYPE_CLAW_BIG, new Vector2(1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location + new Vector2(50, 64), Bullet.TYPE_CLAW_BIG, new Vector2(-1, 0), iElementType));
                        v2Shake = new Vector2(10, 10);
                        AddEffect((int)Effect.TYPE_DOG_BEAM1, v2Location);
                        SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "enemy_shockwave", (int)(v2Location.X + Global.levelOffset.X));

                        break;
                    case 10:
                        // The velocity comes straight from v2BulletDirection.
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_SPIRIT_BULLET, v2BulletDirection, iElementType));
                        break;
                    case 11:
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                        {
                            v2Location += new Vector2(-8, 8);
                            move = new Vector2(-1, 0);
                        }
                        else if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                        {
                            v2Location += new Vector2(8, 8);
                            move = new Vector2(1, 0);
                        }
                        else if (iDirection == (int)CharacterBody.DIRECTION_DOWN)
                        {
                            v2Location += new Vector2(-24, 0);
                            move = new Vector2(0, 1);
                        }
                        else
                        {
                            v2Location += new Vector2(-24, -32);
                            move = new Vector2(0, -1);
                        }
                        // (Next(500) - 250) / 1000 gives -0.25 to 0.249, added to both axes alike.
                        // For example, a left shot drawing -0.2 moves at (-1.2, -0.2).
                        fRand = (Global.random.Next(500) - 250) / 1000.0f;
                        move += new Vector2(fRand, fRand);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_LAZER_BOUNCE, move, iElementType));
                        break;
                    case 12:// ship
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                        {
                            // Two stationary beam bombs 512 px apart. Facing left, the first sits
                            // 210 px left and 115 px down and the second 512 px further left.
                            // Facing right, they start 270 px right and extend right.
                            v2Location += new Vector2(-210, 105 + 10);
                            move = new Vector2(0, 0);
                            AddEffect((int)Effect.TYPE_DOG_BEAM1, v2Location);
                            bulletsEnemy.Add(new BulletBomb(v2Location, Bullet.TYPE_SHIP_BEAM_BOMB, move, iElementType));
                            bulletsEnemy.Add(new BulletBomb(v2Location + new Vector2(-512, 0), Bullet.TYPE_SHIP_BEAM_BOMB, move, iElementType));

                        }
                        else
                        {
                            v2Location += new Vector2(270, 105+10);
                            move = new Vector2(0, 0);
                            AddEffect((int)Effect.TYPE_DOG_BEAM1, v2Location);
                            bulletsEnemy.Add(new BulletBomb(v2Location, Bullet.TYPE_SHIP_BEAM_BOMB, move, iElementType));
                            bulletsEnemy.Add(new BulletBomb(v2Location + new Vector2(512, 0), Bullet.TYPE_SHIP_BEAM_BOMB, move, iElementType));
                        }
                        break;
                    case 13:// ship
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                        {
                            v2Location += new Vector2(60, 50);
                            move = new Vector2(-1, -1.5f);
                        }
                        else
                        {
                            v2Location += new Vector2(102, 91);
                            move = new Vector2(1, -1.5f);
                        }
                        AddEffect((int)Effect.TYPE_DOG_BEAM1, v2Location);
                        // Y jitter is (Next(10) - 5) / 25, -0.2 to 0.16, and X jitter is (Next(10)
                        // - 5) / 10, -0.5 to 0.4, on a base of (±1, -1.5).
                        move.Y += (Global.random.Next(10) - 5) / 25.0f;
                        move.X += (Global.random.Next(10) - 5) / 10.0f;
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_SHIP_BEAM_BULLET, move, iElementType));

                        break;
                    case 14:
                        //Calculate move
                        move = charActive.Image.Location + new Vector2(50, 50) - Global.levelOffset - v2Location;
                        // Aims at the active character's position plus (50, 50) minus the level
                        // offset, measured from the unshifted spawn point. The shot is dropped
                        // unless the target lies at least 1 px along the facing direction; facing
                        // left needs move.X ≤ -1.
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                        {
                            if (move.X > -1)
                                bShoot = false;
                            v2Location += new Vector2(-8, 8);
                        }
                        else if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                        {
                            if (move.X < 1)
                                bShoot = false;
                            v2Location += new Vector2(8, 8);
                        }
                        else if (iDirection == (int)CharacterBody.DIRECTION_DOWN)
                        {
                            if (move.Y < 1)
                                bShoot = false;
                            v2Location += new Vector2(-24, 0);
                        }
                        else
                        {
                            if (move.Y > -1)
                                bShoot = false;
                            v2Location += new Vector2(-24, -32);
                        }

                        if (bShoot)
                        {
                            // Scales so the larger component is ±1: a target offset of (-200, 50)
                            // gives (-1, 0.25). The side check keeps the facing component nonzero.
                            if (Math.Abs(move.X) > Math.Abs(move.Y))
                                move /= Math.Abs(move.X);
                            else
                                move /= Math.Abs(move.Y);
                            // The shot is added only when the aim check passed; otherwise the call
                            // returns false.
                            bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_MOTH_LAZER, move, iElementType));
                        }

                        break;
                    case 15: // rodent
                        // Four-way at speed 2 like case 6, with a second spirit bullet type.
                        if (iDirection == (int)CharacterBody.DIRECTION_LEFT)
                            move = new Vector2(-2, 0);
                        else if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                            move = new Vector2(2, 0);
                        else if (iDirection == (int)CharacterBody.DIRECTION_DOWN)
                            move = new Vector2(0, 2);
                        else
                            move = new Vector2(0, -2);
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_SPIRIT_BULLET2, move, iElementType));
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 16:// Rat
                        // Cases 16 to 19 aim the same way as case 14 but with no side check and no
                        // spawn offset. They differ only in bullet type and class.
                        move = charActive.Image.Location + new Vector2(50, 50) - Global.levelOffset - v2Location;
                        if (Math.Abs(move.X) > Math.Abs(move.Y))
                            move /= Math.Abs(move.X);
                        else
                            move /= Math.Abs(move.Y);
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RAT_NORMAL, move, iElementType));
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 17://Rodent 3
                        move = charActive.Image.Location + new Vector2(50, 50) - Global.levelOffset - v2Location;
                        if (Math.Abs(move.X) > Math.Abs(move.Y))
                            move /= Math.Abs(move.X);
                        else
                            move /= Math.Abs(move.Y);
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RATCHET_NORMAL, move, iElementType));
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 18://Moth 3
                        move = charActive.Image.Location + new Vector2(50, 50) - Global.levelOffset - v2Location;
                        if (Math.Abs(move.X) > Math.Abs(move.Y))
                            move /= Math.Abs(move.X);
                        else
                            move /= Math.Abs(move.Y);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_MOTH_LAZER2, move, iElementType));
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 19://Rodent 4
                        move = charActive.Image.Location + new Vector2(50, 50) - Global.levelOffset - v2Location;
                        if (Math.Abs(move.X) > Math.Abs(move.Y))
                            move /= Math.Abs(move.X);
                        else
                            move /= Math.Abs(move.Y);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_RATCHET_NORMAL2, move, iElementType));
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 20:
                        // Smaller shockwave: only the two normal claws, with the same shake,
                        // effect and sound as case 9.
                        bulletsEnemy.Add(new BulletPlain(v2Location + new Vector2(0, 32), Bullet.TYPE_CLAW_NORMAL2, new Vector2(1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location + new Vector2(0, 32), Bullet.TYPE_CLAW_NORMAL2, new Vector2(-1, 0), iElementType));
                        v2Shake = new Vector2(10, 10);
                        AddEffect((int)Effect.TYPE_DOG_BEAM1, v2Location);
                        SoundMan.PlaySound(SoundMan.SOUND_PLAYER, "enemy_shockwave", (int)(v2Location.X + Global.levelOffset.X));

                        break;
                    case 21:
                        // Lobbed bomb rising at -1.5 with ±1 sideways. The jitter (Next(0, 10) -
                        // 5) / 50 adds -0.1 to 0.08 per axis.
                        if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                            move = new Vector2(1.0f, -1.5f);
                        else
                            move = new Vector2(-1.0f, -1.5f);
                        move += new Vector2((Global.random.Next(0, 10) - 5) / 50.0f, (Global.random.Next(0, 10) - 5) / 50.0f);
                        bulletsEnemy.Add(new BulletBomb(v2Location, Bullet.TYPE_SHIP_BOMB, move, iElementType));
                        break;
                    case 22:
                        // Five key bullets with fixed velocities; iDirection is not read.
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_KEY_NORMAL, new Vector2(-0.75f, 0.1f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_KEY_NORMAL, new Vector2(0.75f, -0.1f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_KEY_NORMAL, new Vector2(0, 0.15f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_KEY_NORMAL, new Vector2(-0.4f, 0.0f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_KEY_NORMAL, new Vector2(0.4f, -0.15f), iElementType));
                        break;
                    case 23:
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_KEY_BULLET, new Vector2(-0.75f, 0.1f), iElementType));
                        break;
                    case 24://ship
                        // Nuke bomb at 0.75 in the four-way direction, with any value other than
                        // up, right or down going left, plus the same jitter as case 21.
                        if (iDirection == (int)CharacterBody.DIRECTION_UP)
                            move = new Vector2(0.0f, -0.75f);
                        else if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                            move = new Vector2(0.75f, 0);
                        else if (iDirection == (int)CharacterBody.DIRECTION_DOWN)
                            move = new Vector2(0, 0.75f);
                        else
                            move = new Vector2(-0.75f, 0);
                        move += new Vector2((Global.random.Next(0, 10) - 5) / 50.0f, (Global.random.Next(0, 10) - 5) / 50.0f);
                        bulletsEnemy.Add(new BulletBomb(v2Location, Bullet.TYPE_SHIP_NUKE_BOMB, move, iElementType));
                        break;
                    case 25://Keytar 2
                        // Four key bullets: left and right with slight drift, straight down and
                        // straight up.
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_KEY_NORMAL, new Vector2(-0.75f, 0.1f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_KEY_NORMAL, new Vector2(0.75f, -0.1f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_KEY_NORMAL, new Vector2(0, 0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_KEY_NORMAL, new Vector2(0, -0.75f), iElementType));
                        break;
                    case 26://Rat 2
                        // Seven-way ring as in case 5; EnemyFloatAttack's fire mines fire it when
                        // they die.
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RAT_NORMAL2, new Vector2(-0.75f, -0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RAT_NORMAL2, new Vector2(-1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RAT_NORMAL2, new Vector2(-0.75f, 0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RAT_NORMAL2, new Vector2(0, 1), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RAT_NORMAL2, new Vector2(0.75f, -0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RAT_NORMAL2, new Vector2(1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RAT_NORMAL2, new Vector2(0.75f, 0.75f), iElementType));
                        break;
                    case 27://Moth 2
                        // Two bouncers, straight up and straight down at 0.6; water mines fire
                        // this on each scheduled attack.
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_KEY_BULLET, new Vector2(0, -0.6f), iElementType));
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_KEY_BULLET, new Vector2(0, 0.6f), iElementType));
                        break;
                    case 28://Ship 2
                        // A single nuke bomb with zero velocity.
                        bulletsEnemy.Add(new BulletBomb(v2Location, Bullet.TYPE_SHIP_NUKE_BOMB2, new Vector2(0, 0), iElementType));
                        break;
                    case 29:
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RAT_NORMAL3, new Vector2(-0.75f, -0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RAT_NORMAL3, new Vector2(-1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RAT_NORMAL3, new Vector2(-0.75f, 0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RAT_NORMAL3, new Vector2(0, 1), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RAT_NORMAL3, new Vector2(0.75f, -0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RAT_NORMAL3, new Vector2(1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, Bullet.TYPE_RAT_NORMAL3, new Vector2(0.75f, 0.75f), iElementType));
                        break;
                    case 30:// Keytar 3
                        // Four bouncers lobbed forward. fRand is ±1.5, giving X speeds of 1.725,
                        // 1.05, 0.75 and 1.95 with lifts from -0.7 to -1.3. EnemyTheBadGuyV2's
                        // forward attack fires this with direction 3 or 1.
                        if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                            fRand = 1.5f;
                        else
                            fRand = -1.5f;

                        move = new Vector2(fRand * 1.15f, -0.9f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_KEY_BULLET2, move, iElementType));
                        move = new Vector2(fRand * 0.7f, -1.2f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_KEY_BULLET2, move, iElementType));
                        move = new Vector2(fRand * 0.5f, -1.3f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_KEY_BULLET2, move, iElementType));
                        move = new Vector2(fRand * 1.3f, -0.7f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_KEY_BULLET2, move, iElementType));
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 31:// Rey 3
                        // Four near-horizontal bouncers at X ±2, ±1.8, ±2.2 and ±2.1, all dropping
                        // at 0.1; the boss's eye attack fires this.
                        if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                            fRand = 2.0f;
                        else
                            fRand = -2.0f;

                        move = new Vector2(fRand, 0.1f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER4, move, iElementType));
                        move = new Vector2(fRand * 0.9f, 0.1f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER4, move, iElementType));
                        move = new Vector2(fRand * 1.1f, 0.1f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER4, move, iElementType));
                        move = new Vector2(fRand * 1.05f, 0.1f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER4, move, iElementType));
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 32:// Rey 4
                        if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                            fRand = 2.0f;
                        else
                            fRand = -2.0f;

                        // Like case 31 with a 0.2 drop, plus a fifth shot nearly straight down at
                        // (±0.1, 1.0).
                        move = new Vector2(fRand, 0.2f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER4, move, iElementType));
                        move = new Vector2(fRand * 0.9f, 0.2f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER4, move, iElementType));
                        move = new Vector2(fRand * 1.1f, 0.2f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER4, move, iElementType));
                        move = new Vector2(fRand * 1.05f, 0.2f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER4, move, iElementType));
                        move = new Vector2(fRand * 0.05f, 1.0f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_LAZER_EIGHT_NUMBER4, move, iElementType));
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 33://Mio 3
                        // Random horizontal speed Next(20) / 10, 0 to 1.9, signed by the facing. A
                        // draw of 0 leaves the bullet with no velocity.
                        if (iDirection == (int)CharacterBody.DIRECTION_RIGHT)
                        {
                            fRand = 0.0f;
                            fRand += Global.random.Next(20) / 10.0f;
                        }
                        else
                        {
                            fRand = 0.0f;
                            fRand -= Global.random.Next(20) / 10.0f;
                        }
                        move = new Vector2(fRand, 0);
                        bulletsEnemy.Add(new BulletBounce(v2Location, Bullet.TYPE_SPIRIT_BULLET3, move, iElementType));
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                }
            }

            // bShoot is true unless a cap or the case 14 aim check cleared it.
            return bShoot;
        }
    }

    //Directions passed to AddBullets (as Character.Attack and EnemyCannon use them)
    public enum CharacterBody { DIRECTION_UP, DIRECTION_RIGHT, DIRECTION_DOWN, DIRECTION_LEFT }
}

namespace ChesterClean.Effects //outside ChesterClean, where an Effect would hide Microsoft.Xna.Framework.Graphics.Effect
{
    //AddEffect ids of the bullet effects
    public enum Effect { TYPE_DOG_BEAM1 = 10, TYPE_DOG_BEAM2 = 11, TYPE_TANK_SPECIAL = 12, TYPE_FRAG_FLASH = 13 }
}
