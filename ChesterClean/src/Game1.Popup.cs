/*
 * Draws the modal popup named by the string strPopup; each case is a fixed panel plus text at
 * hard-coded screen coordinates, and a string that matches no case draws nothing. Textures load on
 * demand in one of two ways. Some cases test the shared bLoading flag, load on that frame, clear
 * the flag, and draw on later calls. Others attempt the draw and, when it throws, show a small
 * loading graphic and load the texture for the next call. Text outlines come from black copies
 * drawn at one-pixel offsets around a coloured copy, with layer depths that order them when the
 * batch sorts by depth.
 */
#region Using Statements
using System;
using System.Linq;
using System.Text;

using EasyStorage;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace ChesterClean {
    public partial class Game1 : Microsoft.Xna.Framework.Game {

        #region unlock popup
        /// <summary>
        /// Reads strPopup but never changes it, so moving to another popup or closing one happens
        /// elsewhere. Its only state changes are the textures it loads and the bLoading flag.
        /// </summary>
        private void DrawPopup() {
                // Depth values: panels use 1e-8, coloured text 1e-9 and black outline copies
                // 1.1e-9. Under back-to-front sorting the panel therefore lies behind the outline,
                // and the outline lies behind the coloured text. With deferred sorting, call order
                // decides instead.
                switch (strPopup) {

                    // Both quit strings share one body, since C# lets empty case labels stack. On
                    // a loading frame the quit texture is loaded and nothing is drawn; after that,
                    // the top 512x256 half of it is drawn at (384,118).
                    case "quitMap":
                    case "quitGame": if (!bLoading) spriteBatch.Draw(t2Quit, new Vector2(384, 118), new Rectangle(0, 0, 512, 256), Color.White);
                        else { t2Quit = Content.Load<Texture2D>("menu//quit"); bLoading = false; } break;

                        // Uses the lower 512x256 half of the same quit texture (source y 256) at
                        // the same spot. It does not test bLoading; it tries the draw, and if that
                        // throws, as with a still-null t2Quit, it loads the texture and clears
                        // bLoading so the next call draws.
                        case "newComic": try { spriteBatch.Draw(t2Quit, new Vector2(384, 118), new Rectangle(0, 256, 512, 256), Color.White); } catch { t2Quit = Content.Load<Texture2D>("menu//quit"); bLoading = false; }
                                        break;

                    // While bLoading is set, this case draws nothing and leaves the flag set. The
                    // flag has to be cleared outside this method before the bestiary object draws
                    // itself.
                    case "bestiary": if (bLoading) bLoading = true; else bst.Draw(spriteBatch); break;

                    // Same rule as the bestiary: nothing is drawn until bLoading is cleared
                    // elsewhere, and then the shop object draws itself into the same batch.
                    case "shop": if (bLoading) bLoading = true; else shop.Draw(spriteBatch); break;

                    // iDisplayCredits doubles as the comic page number here: with 3, the asset
                    // loaded is Story//Comic_3. The texture reloads only when bLoading is set
                    // again, so changing iDisplayCredits alone keeps showing the old page. Once
                    // loaded, the whole texture is drawn at (129,104).
                    case "comic": if (bLoading) { t2Comic = Content.Load<Texture2D>("Story//Comic_" + iDisplayCredits); bLoading = false; } else spriteBatch.Draw(t2Comic, new Vector2(129, 104), Color.White); break;

                    // Loads the large popup panel on the loading frame. After that it draws the
                    // texture's 1024x512 region at (128,128), tinted grey by (180,180,180), then
                    // the footer, then the page chosen by iDisplayCredits.
                    case "credits": if (bLoading) { t2Popup = Content.Load<Texture2D>("Map//popupLarge"); bLoading = false; } else { spriteBatch.Draw(t2Popup, new Vector2(128, 128), new Rectangle(0, 0, 1024, 512), new Color(180, 180, 180), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f);
											// Footer line at 0.7 scale: one white copy at
											// (600,570), then eight black copies at every
											// one-pixel offset around it, which together form an
											// outline.
											spriteBatch.DrawString(fontUnlockBody, "A Plumtree Studio Game // plumtree-studio.example",  new Vector2(600, 570), Color.White, 0f, Vector2.Zero,0.7f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontUnlockBody, "A Plumtree Studio Game // plumtree-studio.example",  new Vector2(599, 569), Color.Black, 0f, Vector2.Zero,0.7f, SpriteEffects.None, 0.0000000011f);
											spriteBatch.DrawString(fontUnlockBody, "A Plumtree Studio Game // plumtree-studio.example",  new Vector2(600, 569), Color.Black, 0f, Vector2.Zero,0.7f, SpriteEffects.None, 0.0000000011f);
											spriteBatch.DrawString(fontUnlockBody, "A Plumtree Studio Game // plumtree-studio.example",  new Vector2(601, 569), Color.Black, 0f, Vector2.Zero,0.7f, SpriteEffects.None, 0.0000000011f);
											spriteBatch.DrawString(fontUnlockBody, "A Plumtree Studio Game // plumtree-studio.example",  new Vector2(599, 571), Color.Black, 0f, Vector2.Zero,0.7f, SpriteEffects.None, 0.0000000011f);
											spriteBatch.DrawString(fontUnlockBody, "A Plumtree Studio Game // plumtree-studio.example",  new Vector2(600, 571), Color.Black, 0f, Vector2.Zero,0.7f, SpriteEffects.None, 0.0000000011f);
											spriteBatch.DrawString(fontUnlockBody, "A Plumtree Studio Game // plumtree-studio.example",  new Vector2(601, 571), Color.Black, 0f, Vector2.Zero,0.7f, SpriteEffects.None, 0.0000000011f);
											spriteBatch.DrawString(fontUnlockBody, "A Plumtree Studio Game // plumtree-studio.example",  new Vector2(599, 570), Color.Black, 0f, Vector2.Zero,0.7f, SpriteEffects.None, 0.0000000011f);
											spriteBatch.DrawString(fontUnlockBody, "A Plumtree Studio Game // plumtree-studio.example",  new Vector2(601, 570), Color.Black, 0f, Vector2.Zero,0.7f, SpriteEffects.None, 0.0000000011f);
											// iDisplayCredits selects the page: 0 is the main
											// credits with a hint toward the next page, and 1 is
											// the thanks list with a hint back. Any other value
											// shows only the panel and footer.
											switch (iDisplayCredits) {
												// Heading in red at (220,200) with the eight-offset
												// black outline; every outlined string on this page
												// repeats the same pattern at its own position.
												case 0: spriteBatch.DrawString(fontUnlockHead, "THE CREDITS!", new Vector2(220, 200), new Color(234, 118, 118), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
                                                spriteBatch.DrawString(fontUnlockHead, "THE CREDITS!", new Vector2(219, 199), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockHead, "THE CREDITS!", new Vector2(220, 199), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockHead, "THE CREDITS!", new Vector2(221, 199), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockHead, "THE CREDITS!", new Vector2(219, 200), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockHead, "THE CREDITS!", new Vector2(221, 200), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockHead, "THE CREDITS!", new Vector2(219, 201), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockHead, "THE CREDITS!", new Vector2(220, 201), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockHead, "THE CREDITS!", new Vector2(221, 201), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                // Section label in light blue at (250,270). The
                                                // contributor line under it sits 30 pixels lower and
                                                // 30 pixels further right, and the second section
                                                // repeats that spacing 100 pixels further down.
                                                spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(250, 270), new Color(129, 192, 220), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
                                                spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(249, 269), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(250, 269), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(251, 269), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(249, 271), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(250, 271), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(251, 271), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(249, 270), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(251, 270), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                // Contributor line in near-white (233,234,235) with
                                                // the same black outline as the labels.
                                                spriteBatch.DrawString(fontUnlockBody, "-Ivy Castellan ( @IvyCastellan )", new Vector2(280, 300), new Color(233, 234, 235), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Ivy Castellan ( @IvyCastellan )", new Vector2(279, 299), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Ivy Castellan ( @IvyCastellan )", new Vector2(280, 299), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Ivy Castellan ( @IvyCastellan )", new Vector2(281, 299), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Ivy Castellan ( @IvyCastellan )", new Vector2(279, 301), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Ivy Castellan ( @IvyCastellan )", new Vector2(280, 301), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Ivy Castellan ( @IvyCastellan )", new Vector2(281, 301), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Ivy Castellan ( @IvyCastellan )", new Vector2(279, 300), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Ivy Castellan ( @IvyCastellan )", new Vector2(281, 300), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                // This label has nine black copies; the ninth sits
                                                // at the text's own position (250,370). Under
                                                // back-to-front sorting that copy lies beneath the
                                                // yellow one, because the yellow depth is smaller.
                                                spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(250, 370), new Color(237, 236, 154), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
                                                spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(249, 369), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(250, 369), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(251, 369), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(249, 371), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(250, 371), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(251, 371), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(249, 370), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(251, 370), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(250, 370), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Jonas Wexley ( @JonasWexley )", new Vector2(280, 400), new Color(233, 234, 235), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Jonas Wexley ( @JonasWexley )", new Vector2(279, 399), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Jonas Wexley ( @JonasWexley )", new Vector2(280, 399), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Jonas Wexley ( @JonasWexley )", new Vector2(281, 399), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Jonas Wexley ( @JonasWexley )", new Vector2(279, 401), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Jonas Wexley ( @JonasWexley )", new Vector2(280, 401), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Jonas Wexley ( @JonasWexley )", new Vector2(281, 401), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Jonas Wexley ( @JonasWexley )", new Vector2(279, 400), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, "-Jonas Wexley ( @JonasWexley )", new Vector2(281, 400), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
												// Paging hint at the lower right, black at 0.7 scale
												// and without an outline.
												spriteBatch.DrawString(fontUnlockBody, ">Special Thanks>", new Vector2(880, 530), Color.Black, 0f, Vector2.Zero,0.7f, SpriteEffects.None, 0.000000001f);
                                                break;
												// Page 1 draws its back hint at (220,530), mirroring
												// the forward hint on page 0 at (880,530), and then
												// its heading.
												case 1: spriteBatch.DrawString(fontUnlockBody, "<Credits<", new Vector2(220, 530), Color.Black, 0f, Vector2.Zero,0.7f, SpriteEffects.None, 0.000000001f);
													// Heading for the thanks page, outlined the same way
													// as the page 0 heading.
													spriteBatch.DrawString(fontUnlockHead, "SUPER SPECIAL THANKS!", new Vector2(220, 200), new Color(234, 118, 118), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											 spriteBatch.DrawString(fontUnlockHead, "SUPER SPECIAL THANKS!", new Vector2(219, 199), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockHead, "SUPER SPECIAL THANKS!", new Vector2(220, 199), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockHead, "SUPER SPECIAL THANKS!", new Vector2(221, 199), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockHead, "SUPER SPECIAL THANKS!", new Vector2(219, 200), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockHead, "SUPER SPECIAL THANKS!", new Vector2(221, 200), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockHead, "SUPER SPECIAL THANKS!", new Vector2(219, 201), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockHead, "SUPER SPECIAL THANKS!", new Vector2(220, 201), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockHead, "SUPER SPECIAL THANKS!", new Vector2(221, 201), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000000011f);
											 // The thanks list is one StringBuilder with newline
											 // characters embedded, which DrawString honours, so
											 // the block wraps by the font's line spacing rather
											 // than by any width check. A new StringBuilder is
											 // built on every call of this case.
											 StringBuilder sb1 = new StringBuilder("Quill R. Gamer, Harlan Pryce, Oswin Talbot, FernHawk, Corvin Ashdale, \n" +
											 "Ellis \"QRX\" Marsh, Hollis Grant, Tobias Ortega, Ruben Hale, Gravelmoth,\n Newt Baron, Silas Moreno, Vance Holt, Ira Lindqvist / MrTeapot, \n" +
											 "Felix Arnaud, Quentin Rowe, Lena Sorensen, Marek Dalca, \n" +
											 "Owen \"ozy\" Farrell, Nadia Lune, Gregor Ostby, Rupert Blaine, RJ Webber, \n" +
											 "Calvin Ashford, Milo 'tidewalker9' Brandt, D Ezra Kostopoulos, \n" +
											 "Thaddeus Orin Whitcombe III, Liam Pruitt, P. K. Fenwick, Viktor Lane, Hugo Barrett, \n" +
											 "Edgar Fallon, Reid Coleman, Monty \"SparkFuse\" Harper, Glen Mercer, \n" +
											 "Preston Wojcik, Desmond \"Lantern\" Fairbanks, Konrad Vogel, \n" +
											 "Theo Nakamura, Celeste Hartman, Rafael \"Rafi\" Domingo, \n" +
											 "Warren Ellery, Gus Pemberton");

											// The list is drawn at 0.75 scale: white at (195,250),
											// then eight black copies around it, using the
											// DrawString overload that accepts a StringBuilder.
											spriteBatch.DrawString(fontUnlockBody, sb1, new Vector2(195, 250), new Color(255, 255, 255), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontUnlockBody, sb1, new Vector2(196, 249), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, sb1, new Vector2(195, 249), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, sb1, new Vector2(194, 249), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, sb1, new Vector2(196, 251), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, sb1, new Vector2(195, 251), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, sb1, new Vector2(194, 251), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, sb1, new Vector2(196, 250), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0.0000000011f);
                                                spriteBatch.DrawString(fontUnlockBody, sb1, new Vector2(194, 250), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0.0000000011f);
											 break;
										 }} break;

                    // Small-panel pattern: draws the top 1024x256 of t2Popup at (129,250). t2Popup
                    // is shared with the large-panel cases, so whatever texture it holds gets
                    // drawn. Only a draw that throws, such as one with a null texture, shows the
                    // loading graphic at (340,300) and loads the shop popup. The text lines below
                    // still draw on that loading frame.
                    case "buyChar": try{ spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Story//Shop//shopPopup"); }
										// Message at full scale starting at x 230; the prompt
										// below it is at 0.8 scale toward the right of the panel
										// at (775,390).
										spriteBatch.DrawString(fontBig, "You have enough stamps to unlock a new character!", new Vector2(230, 335), Color.Black, 0f, Vector2.Zero,1f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press ~ to open the shop", new Vector2(775, 390), Color.Black, 0f, Vector2.Zero,0.8f, SpriteEffects.None, 0.000000001f);
                                        break;


										// First of five consecutive space-introduction popups, and
										// the only one with the load fallback. Its text starts at
										// x 200 at 0.9 scale, with the prompt at (825,390).
										case "spaceExplain1": try{ spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Story//Shop//shopPopup"); }
										spriteBatch.DrawString(fontBig, "Welcome to spaaaaace!!", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero,0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero,0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
										// No load fallback here: t2Popup must already hold a
										// texture, as it does once spaceExplain1 has drawn. With a
										// null t2Popup the draw would throw.
										case "spaceExplain2": spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f);
										spriteBatch.DrawString(fontBig, "You can tackle the following worlds in any order you desire.", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero,0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero,0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
										// Same layout, and the same need for an already loaded
										// t2Popup, as the previous step.
										case "spaceExplain3": spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f);
										spriteBatch.DrawString(fontBig, "Each has a difficulty rating though, might be best to go in order.", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
										// Same layout and precondition as the other steps without
										// a fallback.
										case "spaceExplain4": spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f);
										spriteBatch.DrawString(fontBig, "Once you beat a world you will be able to use that style on any level!", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
										// Last space-introduction step; same layout and
										// precondition as the preceding three.
										case "spaceExplain5": spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f);
										spriteBatch.DrawString(fontBig, "Have fun; don't forget to buy new characters from the shop to help out!", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.000000001f);
                                        break;

                                        // Large-panel pattern: draws the full 1024x512 region at
                                        // (128,128) and falls back to the loading graphic plus a
                                        // load of the large popup texture. Because t2Popup is
                                        // shared, any texture it still holds from a small-panel
                                        // case is drawn without triggering the fallback.
                                        case "welcome1.1": try{ spriteBatch.Draw(t2Popup, new Vector2(128, 128), new Rectangle(0, 0, 1024, 512), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Map//popupLarge"); }
											// Title in the huge font at (220,170). Body lines
											// start at y 270 and step 40 pixels, with a 60-pixel
											// gap between paragraphs (310 to 370), and the prompt
											// sits at (825,560).
											spriteBatch.DrawString(fontHuge, "Welcome to Chester 1.1!", new Vector2(220, 170), Color.Black, 0f, Vector2.Zero,1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "The game has seen a large number of improvemenets I'm", new Vector2(225, 270), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "sure you'll (hopefully) notice while playing.", new Vector2(225, 310), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "Styles now affect gameplay, characters and enemies have", new Vector2(225, 370), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "elements, collect a number of new items, unlock everything", new Vector2(225, 410), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "in whatever order you like using the Stamp Shop,", new Vector2(225, 450), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "explore new and redesigned levels, and much more.", new Vector2(225, 490), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 560), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.000000001f);
                                            break;
										// Second welcome page with the same panel and title. Its
										// first paragraph runs three lines (270, 310, 350) before
										// the 60-pixel gap to 410.
										case "welcome1.1p2": try{ spriteBatch.Draw(t2Popup, new Vector2(128, 128), new Rectangle(0, 0, 1024, 512), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Map//popupLarge"); }
											spriteBatch.DrawString(fontHuge, "Welcome to Chester 1.1!", new Vector2(220, 170), Color.Black, 0f, Vector2.Zero,1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "Unfortunately with the drastic changes to the layout", new Vector2(225, 270), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "of the levels and worlds only your stamps and character", new Vector2(225, 310), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
                                            spriteBatch.DrawString(fontBig, "experience have carried over.", new Vector2(225, 350), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "To make up for your lost data I've given you some extra", new Vector2(225, 410), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "Stamps and experience for all Characters.", new Vector2(225, 450), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 560), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.000000001f);
                                            break;
											//Styles...
										case "styles": try{ spriteBatch.Draw(t2Popup, new Vector2(128, 128), new Rectangle(0, 0, 1024, 512), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Map//popupLarge"); }
											spriteBatch.DrawString(fontHuge, "You've unlocked a new STYLE!", new Vector2(220, 170), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "-You can now use this style on every level of Chester!", new Vector2(225, 280), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "-Each style provides a unique gameplay benefit", new Vector2(225, 350), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											// Sub-note under the previous bullet, indented 10
											// pixels and scaled to 0.8.
											spriteBatch.DrawString(fontBig, "(Weaker enemies, slower platforms, cheaper specials, and many more!)", new Vector2(235, 390), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "-Scroll between your available styles using", new Vector2(225, 450), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "the LEFT and RIGHT bumpers", new Vector2(235, 490), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.000000001f);
											spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 560), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.000000001f);
                                            break;

										// Each style has a pair of small-panel popups, both with
										// the load fallback: unlockStyleN announces the style and
										// unlockStyleNp2 states its effect. Cases exist for 1 to 5
										// and for 7; the string unlockStyle6 matches no case and
										// draws nothing.
										case "unlockStyle1": try{ spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Story//Shop//shopPopup"); }
										spriteBatch.DrawString(fontBig, "You've unlocked the SKETCH style for use on all levels!", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero,0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero,0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
										// Effect page for style 1; its panel, text position and
										// prompt match the announcement.
										case "unlockStyle1p2":try{ spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Story//Shop//shopPopup"); }
										spriteBatch.DrawString(fontBig, "The SKETCH style slows down enemy firing rates.", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero,0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero,0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
										// Announcement for style 2; its effect page follows in the
										// next case.
										case "unlockStyle2":try{ spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Story//Shop//shopPopup"); }
										spriteBatch.DrawString(fontBig, "You've unlocked the BIT style for use on all levels!", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero,0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero,0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
										case "unlockStyle2p2":try{ spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Story//Shop//shopPopup"); }
										spriteBatch.DrawString(fontBig, "The BIT style slows down enemy movement.", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero,0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero,0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
										// Announcement for style 3, in the same layout as the
										// other style pairs.
										case "unlockStyle3":try{ spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Story//Shop//shopPopup"); }
										spriteBatch.DrawString(fontBig, "You've unlocked the L.C.D. style for use on all levels!", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero,0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero,0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
										case "unlockStyle3p2":try{ spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Story//Shop//shopPopup"); }
										spriteBatch.DrawString(fontBig, "The L.C.D. style slows down platform movement.", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero,0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero,0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
										// Announcement for style 4, in the same layout as the
										// other style pairs.
										case "unlockStyle4":try{ spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Story//Shop//shopPopup"); }
										spriteBatch.DrawString(fontBig, "You've unlocked the BLOCK style for use on all levels!", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero,0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero,0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
										case "unlockStyle4p2":try{ spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Story//Shop//shopPopup"); }
										spriteBatch.DrawString(fontBig, "The BLOCK style reduces falling speeds.", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero,0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero,0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
										// Announcement for style 5, in the same layout as the
										// other style pairs.
										case "unlockStyle5":try{ spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Story//Shop//shopPopup"); }
										spriteBatch.DrawString(fontBig, "You've unlocked the Blueprint style for use on all levels!", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero,0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero,0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
										case "unlockStyle5p2":try{ spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Story//Shop//shopPopup"); }
										spriteBatch.DrawString(fontBig, "The Blueprint style increases rare enemy drops!", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero,0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero,0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
										// Style 7 pair, the last cases; the switch has no default
										// branch after them.
										case "unlockStyle7":try{ spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Story//Shop//shopPopup"); }
										spriteBatch.DrawString(fontBig, "You've unlocked The End style for use on all levels!", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero,0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero,0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
										case "unlockStyle7p2":try{ spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000001f); } catch (Exception e) { spriteBatch.Draw(t2LoadingSm, new Vector2(340, 300), new Rectangle(0, 0, 512, 128), Color.White); t2Popup = Content.Load<Texture2D>("Story//Shop//shopPopup"); }
										spriteBatch.DrawString(fontBig, "Enemies are slightly faster but give bonus exp!", new Vector2(200, 335), Color.Black, 0f, Vector2.Zero,0.9f, SpriteEffects.None, 0.000000001f);
										spriteBatch.DrawString(fontBig, "Press _ to Continue", new Vector2(825, 390), Color.Black, 0f, Vector2.Zero,0.8f, SpriteEffects.None, 0.000000001f);
                                        break;
                                }
        }
        #endregion
    }
}
