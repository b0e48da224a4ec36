/*
 * Turns an enemy name string into a new enemy object, adds it to the shared static enemies list,
 * then stamps it with that name and scales its animation speed by a global factor. AddEnemy is one
 * hardcoded switch: each recognised name picks a constructor and a fixed set of numeric arguments.
 * It passes through the location and, for some types, fTime or bSave. Names that match no case add
 * nothing. AddSprite is a separate helper that writes a sprite into a 200-slot circular effects
 * array, reusing slots from the start once its index wraps.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;

using EasyStorage;


namespace ChesterClean
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Add an enemy based on it's name
        /// </summary>
        /// <param name="strType">Name of enemy to be added</param>
        /// <param name="v2Location">Location of enemy</param>
        public static void AddEnemy(string strType, Vector2 v2Location, float fTime, bool bSave)
        {
            // The count is taken before the switch so it can be compared afterwards. The
            // post-processing below then runs only when a case actually appended a new enemy.
            int iCount = enemies.Count;
            //Switch for type (hardcoded)
            switch (strType)
            {
                //Walking Enemy Left
                case "walkLeft":

                    // In the walking cases, the argument just before bSave follows the name: 3 for
                    // Left and 1 for Right. The argument before it is 1 for the plain walkers and
                    // 2 for the Turn variants.
                    enemies.Add(new EnemyWalk(v2Location, 1, 3, bSave));
                    // walkLeft is the only case that also calls AddEffect, here with 14 and the
                    // same location. It runs after the enemy is already in the list.
                    AddEffect(14, v2Location);
                    break;

                //Walking Enemy Right
                case "walkRight":

                    enemies.Add(new EnemyWalk(v2Location, 1, 1, bSave));
                    break;

                //Walking Enemy TurnLeft
                case "walkTurnLeft":

                    enemies.Add(new EnemyWalk(v2Location, 2, 3, bSave));
                    break;

                //EnemyWalkPauseTurnLeft
                case "walkPauseTurnLeft":

                    // EnemyWalkPause is called with the same argument shape and values as
                    // walkTurnLeft, 2 and 3 plus bSave.
                    enemies.Add(new EnemyWalkPause(v2Location, 2, 3, bSave));
                    break;

                //EnemyWalkPauseAttackTurnLeft
                case "walkPauseAttackTurnLeft":

                    // walkPauseAttackTurnLeft passes 1 here, not the 2 used by the other TurnLeft
                    // cases.
                    enemies.Add(new EnemyWalkPauseAttack(v2Location, 1, 3, bSave));
                    break;

                //Walking Enemy TurnRight
                case "walkTurnRight":

                    enemies.Add(new EnemyWalk(v2Location, 2, 1, bSave));
                    break;

                //Squid Spawn
                case "squidSpawn":

                    // A switch on a string compares exactly, including letter case. So this
                    // spelling and the lower-case "squidspawn" further down are separate cases,
                    // and both build EnemySquidSpawn.
                    enemies.Add(new EnemySquidSpawn(v2Location));
                    break;

                //Trap Platform
                case "trapPlat":

                    // Along with the walkers and the two robits, this is one of the cases that
                    // forward bSave. Every other constructor in the switch is called without it.
                    enemies.Add(new EnemyTrapPlat(v2Location, 0, 0, bSave));
                    break;

                //Cannon Aimed Left
                case "cannonAimedLeft":
                    // Every cannon case has the form (location, variant, direction, fTime, number,
                    // list). The direction follows the name: 0 Up, 1 Right, 2 Down, 3 Left. The
                    // variant follows the family: 2 Aimed, 3 Aimed2, 0 plain, 5 Fireball, 4 Water,
                    // 1 Bounce.
                    enemies.Add(new EnemyCannon(v2Location, 2, 3, fTime, 160, new List<int>() { 0 }));

                    break;

                //Cannon Aimed Down
                case "cannonAimedDown":
                    enemies.Add(new EnemyCannon(v2Location, 2, 2, fTime, 160, new List<int>() { 0 }));

                    break;

                //Cannon Aimed Up
                case "cannonAimedUp":
                    enemies.Add(new EnemyCannon(v2Location, 2, 0, fTime, 160, new List<int>() { 0 }));

                    break;

                //Cannon Aimed Right
                case "cannonAimedRight":
                    enemies.Add(new EnemyCannon(v2Location, 2, 1, fTime, 160, new List<int>() { 0 }));

                    break;

                //Cannon Aimed 2 Left
                case "cannonAimed2Left":
                    // The Aimed2 cases differ from the Aimed ones in three ways. They use variant
                    // 3, 120 instead of 160, and the three-entry list 0, 15, 30 instead of a
                    // single 0.
                    enemies.Add(new EnemyCannon(v2Location, 3, 3, fTime, 120, new List<int>() { 0, 15, 30 }));

                    break;

                //Cannon Aimed 2 Down
                case "cannonAimed2Down":
                    enemies.Add(new EnemyCannon(v2Location, 3, 2, fTime, 120, new List<int>() { 0, 15, 30 }));

                    break;

                //Cannon Aimed 2 Up
                case "cannonAimed2Up":
                    enemies.Add(new EnemyCannon(v2Location, 3, 0, fTime, 120, new List<int>() { 0, 15, 30 }));

                    break;

                //Cannon Aimed 2 Right
                case "cannonAimed2Right":
                    enemies.Add(new EnemyCannon(v2Location, 3, 1, fTime, 120, new List<int>() { 0, 15, 30 }));

                    break;

                //Cannon Left
                case "cannonLeft":
                    // Plain cannons use variant 0 with 120 and a one-entry list holding 0. The
                    // Fireball and Bounce families below use the same number and list and differ
                    // only in variant.
                    enemies.Add(new EnemyCannon(v2Location, 0, 3, fTime, 120, new List<int>() { 0 }));

                    break;

                //Cannon Down
                case "cannonDown":
                    enemies.Add(new EnemyCannon(v2Location, 0, 2, fTime, 120, new List<int>() { 0 }));

                    break;

                //Cannon Up
                case "cannonUp":
                    enemies.Add(new EnemyCannon(v2Location, 0, 0, fTime, 120, new List<int>() { 0}));

                    break;

                //Cannon Right
                case "cannonRight":
                    enemies.Add(new EnemyCannon(v2Location, 0, 1, fTime, 120, new List<int>() { 0 }));

                    break;

                //Cannon Fireball Left
                case "cannonFireballLeft":
                    enemies.Add(new EnemyCannon(v2Location, 5, 3, fTime, 120, new List<int>() { 0 }));

                    break;

                //Cannon Fireball Down
                case "cannonFireballDown":
                    enemies.Add(new EnemyCannon(v2Location, 5, 2, fTime, 120, new List<int>() { 0 }));

                    break;

                //Cannon Fireball Up
                case "cannonFireballUp":
                    enemies.Add(new EnemyCannon(v2Location, 5, 0, fTime, 120, new List<int>() { 0}));

                    break;

                //Cannon Fireball Right
                case "cannonFireballRight":
                    enemies.Add(new EnemyCannon(v2Location, 5, 1, fTime, 120, new List<int>() { 0 }));

                    break;

                //Cannon Water Left
                case "cannonWaterLeft":
                    // Water cannons use 180 and the same three-entry list as Aimed2. Every other
                    // cannon family gets a one-entry list holding 0.
                    enemies.Add(new EnemyCannon(v2Location, 4, 3, fTime, 180, new List<int>() { 0, 15, 30 }));

                    break;

                //Cannon Water Down
                case "cannonWaterDown":
                    enemies.Add(new EnemyCannon(v2Location, 4, 2, fTime, 180, new List<int>() { 0, 15, 30 }));

                    break;

                //Cannon Water Up
                case "cannonWaterUp":
                    enemies.Add(new EnemyCannon(v2Location, 4, 0, fTime, 180, new List<int>() { 0, 15, 30 }));

                    break;

                //Cannon Water Right
                case "cannonWaterRight":
                    enemies.Add(new EnemyCannon(v2Location, 4, 1, fTime, 180, new List<int>() { 0, 15, 30 }));

                    break;

                //Cannon Bounce Left
                case "cannonBounceLeft":
                    enemies.Add(new EnemyCannon(v2Location, 1, 3, fTime, 120, new List<int>() { 0 }));

                    break;

                //Cannon Bounce Down
                case "cannonBounceDown":
                    enemies.Add(new EnemyCannon(v2Location, 1, 2, fTime, 120, new List<int>() { 0 }));

                    break;

                //Cannon Bounce Up
                case "cannonBounceUp":
                    enemies.Add(new EnemyCannon(v2Location, 1, 0, fTime, 120, new List<int>() { 0 }));

                    break;

                //Cannon Bounce Right
                case "cannonBounceRight":
                    enemies.Add(new EnemyCannon(v2Location, 1, 1, fTime, 120, new List<int>() { 0 }));

                    break;

                //Tool Yellow Left
                case "toolYellowLeft":
                    // EnemyTool takes the direction second, with the same mapping as the cannons
                    // (3 Left, 1 Right, 0 Up, 2 Down). Then come fTime, a variant (1 in the yellow
                    // cases, 2 in the blue ones), a number and a list. All yellow tools use 210
                    // with 0, 40.
                    enemies.Add(new EnemyTool(v2Location, 3, fTime, 1, 210, new List<int>() { 0, 40 }));

                    break;
                //Tool Yellow Right
                case "toolYellowRight":
                    enemies.Add(new EnemyTool(v2Location, 1, fTime, 1, 210, new List<int>() { 0, 40 }));

                    break;
                //Tool Yellow Up
                case "toolYellowUp":
                    enemies.Add(new EnemyTool(v2Location, 0, fTime, 1, 210, new List<int>() { 0, 40 }));

                    break;
                //Tool Yellow Down
                case "toolYellowDown":
                    enemies.Add(new EnemyTool(v2Location, 2, fTime, 1, 210, new List<int>() { 0, 40 }));

                    break;
                //Drill
                case "drill":
                    // The drill is the only fTime user here that gets no direction or variant,
                    // just the location and fTime.
                    enemies.Add(new EnemyDrill(v2Location, fTime));

                    break;
                    //Tool Blue Left
                case "toolBlueLeft":
                    // Blue tools use 180. toolBlueLeft is the only blue case with the two-entry
                    // list 0, 40; the other three blue directions get only 0.
                    enemies.Add(new EnemyTool(v2Location, 3, fTime, 2, 180, new List<int>() { 0, 40 }));
                    
                    break;

                //Tool Blue Right
                case "toolBlueRight":
                    enemies.Add(new EnemyTool(v2Location, 1, fTime, 2, 180, new List<int>() { 0 }));

                    break;

                //Tool Blue Up
                case "toolBlueUp":
                    enemies.Add(new EnemyTool(v2Location, 0, fTime, 2, 180, new List<int>() { 0 }));

                    break;

                //Tool Blue Down
                case "toolBlueDown":
                    enemies.Add(new EnemyTool(v2Location, 2, fTime, 2, 180, new List<int>() { 0 }));

                    break;

                //Spikes Up
                case "spikesUp":
                    // EnemySpikes gets a length variant first, 0 for the plain cases and 1 for the
                    // Long ones. The direction follows in the same order as elsewhere: 0 Up, 1
                    // Right, 2 Down, 3 Left.
                    enemies.Add(new EnemySpikes(v2Location, 0, 0));

                    break;

                //Spikes Right
                case "spikesRight":
                    enemies.Add(new EnemySpikes(v2Location, 0, 1));

                    break;

                //Spikes Down
                case "spikesDown":
                    enemies.Add(new EnemySpikes(v2Location, 0, 2));

                    break;

                //Spikes Left
                case "spikesLeft":
                    enemies.Add(new EnemySpikes(v2Location, 0, 3));

                    break;

                //Long Spikes Up
                case "spikesLongUp":
                    // The Long spike cases repeat the four directions with the first argument set
                    // to 1.
                    enemies.Add(new EnemySpikes(v2Location, 1, 0));

                    break;

                //Long Spikes Right
                case "spikesLongRight":
                    enemies.Add(new EnemySpikes(v2Location, 1, 1));

                    break;

                //Long Spikes Down
                case "spikesLongDown":
                    enemies.Add(new EnemySpikes(v2Location, 1, 2));

                    break;

                //Long Spikes Left
                case "spikesLongLeft":
                    enemies.Add(new EnemySpikes(v2Location, 1, 3));

                    break;

                //Flamethower Up
                case "flamethrowerUp":
                    // Flamethrowers take the direction (0 Up, 1 Right, 2 Down, 3 Left) followed by
                    // fTime.
                    enemies.Add(new EnemyFlamethrower(v2Location, 0, fTime));

                    break;

                //Flamethower Right
                case "flamethrowerRight":
                    enemies.Add(new EnemyFlamethrower(v2Location, 1, fTime));

                    break;

                //Flamethower Down
                case "flamethrowerDown":
                    enemies.Add(new EnemyFlamethrower(v2Location, 2, fTime));

                    break;

                //Flamethower Left
                case "flamethrowerLeft":
                    enemies.Add(new EnemyFlamethrower(v2Location, 3, fTime));

                    break;

                //SQUID SPAWN
                case "squidspawn":
                    // Builds the same enemy as the "squidSpawn" case above; only the matched
                    // spelling differs.
                    enemies.Add(new EnemySquidSpawn(v2Location));

                    break;

                //FROG HEAD LEFT
                case "frogheadLeft":
                    // EnemyFroghead takes only a direction, 3 for Left and 1 for Right, matching
                    // the walkers.
                    enemies.Add(new EnemyFroghead(v2Location, 3));

                    break;

                //FROG HEAD RIGHT
                case "frogheadRight":
                    enemies.Add(new EnemyFroghead(v2Location, 1));

                    break;

                //ROBIT PUNK
                case "robitPunk":
                    // The two robit cases are the only non-walking, non-platform types that
                    // receive bSave.
                    enemies.Add(new EnemyRobitPunk(v2Location, bSave));
                    break;


                //ROBIT EMO
                case "robitEmo":
                    enemies.Add(new EnemyRobitEmo(v2Location, bSave));
                    break;


                //JUMPING EMO
                case "jumpingEmo":
                    // The nine jumping cases differ only in which hopperVersion member is cast to
                    // int and passed.
                    enemies.Add(new EnemyJumping(v2Location, (int)hopperVersion.Emo));
                    break;


                //JUMPING PUNK
                case "jumpingPunk":
                    enemies.Add(new EnemyJumping(v2Location, (int)hopperVersion.Punk));
                    break;


                //JUMPING WHITE
                case "jumpingWhite":
                    enemies.Add(new EnemyJumping(v2Location, (int)hopperVersion.White));
                    break;


                //JUMPING SHOCK
                case "jumpingShock":
                    enemies.Add(new EnemyJumping(v2Location, (int)hopperVersion.Shock));
                    break;


                //JUMPING RAT
                case "jumpingRat":
                    enemies.Add(new EnemyJumping(v2Location, (int)hopperVersion.Rat));
                    break;


                //JUMPING FROG
                case "jumpingFrog":
                    enemies.Add(new EnemyJumping(v2Location, (int)hopperVersion.Frog));
                    break;


                //JUMPING GREEN
                case "jumpingGreen":
                    enemies.Add(new EnemyJumping(v2Location, (int)hopperVersion.Green));
                    break;


                //JUMPING RED
                case "jumpingRed":
                    enemies.Add(new EnemyJumping(v2Location, (int)hopperVersion.Red));
                    break;


                //JUMPING ROCK BLUE
                case "jumpingRockBlue":
                    enemies.Add(new EnemyJumping(v2Location, (int)hopperVersion.BlueRock));
                    break;


                //FLYING
                case "flying":
                    enemies.Add(new EnemyFlying(v2Location));
                    break;


                //FLYING BOMBER
                case "flyingBomber":
                    enemies.Add(new EnemyFlyingBomber(v2Location));
                    break;


                //FLYING SWOOPER
                case "flyingSwooper0":
                    // The three swooper names end in a digit, and that digit is passed unchanged
                    // as the second argument.
                    enemies.Add(new EnemyFlyingSwooper(v2Location, 0));
                    break;


                //FLYING SWOOPER
                case "flyingSwooper1":
                    enemies.Add(new EnemyFlyingSwooper(v2Location, 1));
                    break;


                //FLYING SWOOPER
                case "flyingSwooper2":
                    enemies.Add(new EnemyFlyingSwooper(v2Location, 2));
                    break;


                //FLYING JELLY ROCK
                case "flyingJellyRock":
                    // The three jelly shooters pass variant 1, 2 and 3 for Rock, Paper and
                    // Scissors, each with its own number (150, 100, 160). Only Rock gets a
                    // two-entry list, 0 and 30; the other two get a single 0.
                    enemies.Add(new EnemyFlyingShooter(v2Location, 1, 150, new List<int>() { 0, 30}));
                    break;


                //FLYING JELLY PAPER
                case "flyingJellyPaper":
                    enemies.Add(new EnemyFlyingShooter(v2Location, 2, 100, new List<int>() { 0 }));
                    break;


                //FLYING JELLY SCISSORS
                case "flyingJellyScissors":
                    enemies.Add(new EnemyFlyingShooter(v2Location, 3, 160, new List<int>() { 0 }));
                    break;


                //FLYBY LEFT
                case "flybyLeft":
                    // EnemyFlyingFish uses 3 for Left and 1 for Right, the same direction values
                    // as the other Left/Right pairs.
                    enemies.Add(new EnemyFlyingFish(v2Location, 3));
                    break;


                //FLYBY RIGHT
                case "flybyRight":
                    enemies.Add(new EnemyFlyingFish(v2Location, 1));
                    break;


                //FLOAT
                case "float":
                    // All four float cases pass true and differ only in the middle argument. float
                    // passes 1, floatUp 0, floatGrassY 3 and floatWaterX 2.
                    enemies.Add(new EnemyFloat(v2Location, 1, true));
                    break;


                //FLOAT UP
                case "floatUp":
                    enemies.Add(new EnemyFloat(v2Location, 0, true));
                    break;


                //FLOAT GRASS Y
                case "floatGrassY":
                    enemies.Add(new EnemyFloat(v2Location, 3, true));
                    break;


                //FLOAT WATER X
                case "floatWaterX":
                    enemies.Add(new EnemyFloat(v2Location, 2, true));
                    break;


                //ELEC BOSS
                case "elecBoss":
                    // elecBoss builds the same EnemyTheBadGuy as the theBadGuy case below. Both
                    // names therefore produce the same enemy, but Type records whichever name was
                    // passed in.
                    enemies.Add(new EnemyTheBadGuy(v2Location));
                    break;


                //MID BOSS
                case "theBadGuy":
                    enemies.Add(new EnemyTheBadGuy(v2Location));
                    break;

                    //MID BOSS V2
                case "theBadGuyV2":
                    // V2 and V3 are separate types with location-only constructors, unlike the
                    // shared EnemyTheBadGuy above.
                    enemies.Add(new EnemyTheBadGuyV2(v2Location));
                    break;

                //MID BOSS V3
                case "theBadGuyV3":
                    enemies.Add(new EnemyTheBadGuyV3(v2Location));
                    break;

                //TELEPORT FIRE
                case "teleportFire":
                    // EnemyTeleport takes a variant (1 Fire, 2 Water, 3 Scissors), then 1f, then
                    // two number-and-list pairs. The fire case uses 200 with 15, 45, 75 and 200
                    // with 0, 30, 60.
                    enemies.Add(new EnemyTeleport(v2Location, 1, 1f, 200, new List<int>() { 15, 45, 75}, 200, new List<int>() { 0, 30, 60}));
                    break;


                //TELEPORT WATER
                case "teleportWater":
                    // The water teleport passes 99999999 with a single 0 for the first pair and 55
                    // with a single 0 for the second.
                    enemies.Add(new EnemyTeleport(v2Location, 2, 1f, 99999999, new List<int>() { 0 }, 55, new List<int>() { 0}));
                    break;


                //TELEPORT SCISSORS
                case "teleportScissors":
                    // The scissors teleport uses 185 with the single value 95 for the first pair
                    // and 185 with 0, 40, 80 for the second.
                    enemies.Add(new EnemyTeleport(v2Location, 3, 1f, 185, new List<int>() { 95 }, 185, new List<int>() { 0, 40, 80}));
                    break;


                //HOPPER FIRE
                case "hopperFire":
                    // EnemyWalkingHopper uses 1 for Fire, 2 for Water and 3 for Grass. These are
                    // the same values the teleport and mine cases use for their Fire and Water
                    // names.
                    enemies.Add(new EnemyWalkingHopper(v2Location, 1));
                    break;


                //HOPPER WATER
                case "hopperWater":
                    enemies.Add(new EnemyWalkingHopper(v2Location, 2));
                    break;


                //HOPPER GRASS
                case "hopperGrass":
                    enemies.Add(new EnemyWalkingHopper(v2Location, 3));
                    break;

                //LASERS
                case "beamUp":
                    // Plain beams take the direction second (0 Up, 2 Down, 1 Right, 3 Left) and 0
                    // third.
                    enemies.Add(new EnemyBeam(v2Location, 0, 0));
                    break;

                case "beamDown":
                    enemies.Add(new EnemyBeam(v2Location, 2, 0));
                    break;

                case "beamRight":
                    enemies.Add(new EnemyBeam(v2Location, 1, 0));
                    break;

                case "beamLeft":
                    enemies.Add(new EnemyBeam(v2Location, 3, 0));
                    break;

                //TIMED LASERS
                case "beamUpChange":
                    // The timed beam Change cases pass 1 and false, and the OnOff cases pass 0 and
                    // true. All five timed cases use 0, 75 and a one-entry list holding 0.
                    enemies.Add(new EnemyBeamTimed(v2Location, 0, 1, false, 0, 75, new List<int>() { 0}));
                    break;

                case "beamDownChange":
                    enemies.Add(new EnemyBeamTimed(v2Location, 2, 1, false, 0, 75, new List<int>() { 0 }));
                    break;

                case "beamLeftChange":
                    enemies.Add(new EnemyBeamTimed(v2Location, 3, 1, false, 0, 75, new List<int>() { 0 }));
                    break;

                case "beamUpOnOff":
                    enemies.Add(new EnemyBeamTimed(v2Location, 0, 0, true, 0, 75, new List<int>() { 0 }));
                    break;

                case "beamLeftOnOff":
                    enemies.Add(new EnemyBeamTimed(v2Location, 3, 0, true, 0, 75, new List<int>() { 0 }));
                    break;

                case "mineFireAttack":
                    // Both mine cases pass true, 120 and a single 0. The variant is 1 for Fire and
                    // 2 for Water.
                    enemies.Add(new EnemyFloatAttack(v2Location, 1, true, 120, new List<int>() { 0}));
                    break;

                case "mineWaterAttack":
                    enemies.Add(new EnemyFloatAttack(v2Location, 2, true, 120, new List<int>() { 0 }));
                    break;

                case "crushDown":
                    // EnemyCrush takes the direction in the usual order (0 Up, 1 Right, 2 Down, 3
                    // Left) followed by true.
                    enemies.Add(new EnemyCrush(v2Location, 2, true));
                    break;

                case "crushUp":
                    enemies.Add(new EnemyCrush(v2Location, 0, true));
                    break;

                case "crushLeft":
                    enemies.Add(new EnemyCrush(v2Location, 3, true));
                    break;

                case "crushRight":
                    enemies.Add(new EnemyCrush(v2Location, 1, true));
                    break;


            }

            // The if has no braces, so its body is the whole try/catch that follows. Every case
            // appends with Add, so after a successful add the new enemy is always the last
            // element.
            if (enemies.Count > iCount) //an unknown name adds nothing: the last enemy keeps its name and speed
            try
            {
                enemies[enemies.Count() - 1].Type = strType; // the name Save writes
                // This scales whatever speed the constructor set, once, at creation. For example,
                // a speed of 2 with fStyleEnemySpeed 1.5 becomes 3. If either assignment throws,
                // the empty catch swallows it and the enemy stays in the list with whatever was
                // already set.
                enemies[enemies.Count() - 1].Image.Speed = enemies[enemies.Count() - 1].Image.Speed * Global.fStyleEnemySpeed;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Stores sprites in lstEffects as a ring: the slot at iLastEffect is replaced and the
        /// index moves on. Starting from 0, calls 1 to 200 fill slots 0 to 199, and the 201st call
        /// writes slot 0 again. The array therefore needs at least 200 entries.
        /// </summary>
        private static void AddSprite(Sprite sprite)
        {
            lstEffects[iLastEffect] = sprite;
            iLastEffect++;
            // The check runs after the increment, so 199 is still a valid slot. Writing at 199
            // makes the index 200, which is reset to 0 before any later write.
            if (iLastEffect > 199) iLastEffect = 0;
        }
    }
}
