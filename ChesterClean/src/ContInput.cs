/*
 * Reads one gamepad and the keyboard and turns held inputs into single-press events. Update polls
 * both devices and records, for each input group, whether anything in it is held. Press and
 * PressDir read the current states. UpdateDisable then copies the held flags into the disable
 * flags that new-press checks test. For new-press detection to work, queries must come between
 * Update and UpdateDisable; calling UpdateDisable first would mark a fresh press as already held.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChesterClean
{
	public class ContInput
	{	
		private GamePadState gpsGamepadState;
        private KeyboardState ksKeyState;

		/// <summary>
		/// Maps gamepad button names to keyboard keys. Press and PressDir read it with the indexer,
		/// so every name they use must be added in the constructor.
		/// </summary>
		private Dictionary<string, Keys> dictKeys = new Dictionary<string, Keys>();

		private PlayerIndex piContPlayer = PlayerIndex.One;
		/// <summary>
		/// Disable flags start true, so an input already held when this object is created does not
		/// count as a new press until it is released and UpdateDisable has run.
		/// </summary>
		private bool bInputDisable = true;
		/// <summary>
		/// Each bSet flag holds the held state found by the latest Update and reaches its disable
		/// flag only through UpdateDisable.
		/// </summary>
		private bool bSetInputDisable = false;
		/// <summary>
		/// Inputs share flags in groups: X and Y share this one, A, B, Start and Back share
		/// bInputDisable, and shoulders and triggers share bShoulderDisable. Holding one input in a
		/// group therefore blocks a new press of another.
		/// </summary>
		private bool bInputAttackDisable = true;
		private bool bSetInputAttackDisable = false;
		private bool bThumbDisable = true;
		private bool bSetThumbDisable = false;
		private bool bShoulderDisable = true;
		private bool bSetShoulderDisable = false;
		private bool bDirDisable = true;
		private bool bSetDirDisable = false;

		public GamePadState GamepadState { get { return gpsGamepadState; }
			set { gpsGamepadState = value; } }

		public KeyboardState KeyState
		{
			get { return ksKeyState; }
			set { ksKeyState = value; }
		}

		public PlayerIndex ContPlayer { get { return piContPlayer; }
			set { piContPlayer = value; } }

		public bool InputDisable { get { return bInputDisable; }
			set { bInputDisable = value; } }

		public bool InputAttackDisable { get { return bInputAttackDisable; }
			set { bInputAttackDisable = value; } }

		public bool ThumbDisable { get { return bThumbDisable; }
			set { bThumbDisable = value; } }

		public bool ShoulderDisable { get { return bShoulderDisable; }
			set { bShoulderDisable = value; } }

		public bool DirDisable { get { return bDirDisable; }
			set { bDirDisable = value; } }

		public ContInput()
		{
			// Keyboard equivalents: "A" is read from the X key, "X" from Z and "Y" from A.
			dictKeys.Add("A", Keys.X);
			dictKeys.Add("B", Keys.S);
			dictKeys.Add("X", Keys.Z);
			dictKeys.Add("Y", Keys.A);
			dictKeys.Add("Start", Keys.Enter);
			dictKeys.Add("Back", Keys.Back);
			dictKeys.Add("LT", Keys.D);
			dictKeys.Add("RT", Keys.RightControl);
			dictKeys.Add("LS", Keys.C);
			dictKeys.Add("RS", Keys.RightShift);
			dictKeys.Add("UP", Keys.Up);
			dictKeys.Add("DOWN", Keys.Down);
			dictKeys.Add("LEFT", Keys.Left);
			dictKeys.Add("RIGHT", Keys.Right);
		}

		public void Update()
		{
			// The keyboard state takes no player index, so every instance reads the same keyboard
			// whatever ContPlayer is.
			GamepadState = GamePad.GetState(piContPlayer);
			KeyState = Keyboard.GetState();

			//Inputs
			if (GamepadState.Buttons.A == ButtonState.Pressed || GamepadState.Buttons.B == ButtonState.Pressed ||
				GamepadState.Buttons.Start == ButtonState.Pressed || GamepadState.Buttons.Back == ButtonState.Pressed ||
				ksKeyState.IsKeyDown(dictKeys["A"]) || ksKeyState.IsKeyDown(dictKeys["B"]) || 
				ksKeyState.IsKeyDown(dictKeys["Start"]) || ksKeyState.IsKeyDown(dictKeys["Back"]))
				bSetInputDisable = true;
			else
				bSetInputDisable = false;

			if (GamepadState.Buttons.X == ButtonState.Pressed || GamepadState.Buttons.Y == ButtonState.Pressed ||
				ksKeyState.IsKeyDown(dictKeys["X"]) || ksKeyState.IsKeyDown(dictKeys["Y"]))
				bSetInputAttackDisable = true;
			else
				bSetInputAttackDisable = false;

			//Left shoulder, right shoulder, left trigger and right trigger
			if (GamepadState.Buttons.LeftShoulder == ButtonState.Released &&
				GamepadState.Buttons.RightShoulder == ButtonState.Released &&
				GamepadState.Triggers.Left < 0.2f && GamepadState.Triggers.Right < 0.2f &&
				ksKeyState.IsKeyUp(dictKeys["LS"]) && ksKeyState.IsKeyUp(dictKeys["RS"]) &&
				ksKeyState.IsKeyUp(dictKeys["LT"]) && ksKeyState.IsKeyUp(dictKeys["RT"]))
				bSetShoulderDisable = false;
			else
				bSetShoulderDisable = true;

			// The thumb flag has no dead zone: any nonzero left-stick value sets it, unlike the
			// 0.15 zone used for directions below.
			if (GamepadState.ThumbSticks.Left.Y == 0 && GamepadState.ThumbSticks.Left.X == 0)
				bSetThumbDisable = false;
			else
				bSetThumbDisable = true;

			//if we are using anything on the x or y toss in true
			if (GamepadState.ThumbSticks.Left.Y > -0.15 && GamepadState.ThumbSticks.Left.Y < 0.15
				&& GamepadState.ThumbSticks.Left.X > -0.15 && GamepadState.ThumbSticks.Left.X < 0.15
				&& GamepadState.DPad.Up == ButtonState.Released
				&& GamepadState.DPad.Down == ButtonState.Released
				&& GamepadState.DPad.Left == ButtonState.Released
				&& GamepadState.DPad.Right == ButtonState.Released
				&& ksKeyState.IsKeyUp(dictKeys["UP"])
				&& ksKeyState.IsKeyUp(dictKeys["DOWN"])
				&& ksKeyState.IsKeyUp(dictKeys["LEFT"])
				&& ksKeyState.IsKeyUp(dictKeys["RIGHT"]))
				bSetDirDisable = false;
			else
				bSetDirDisable = true;
		}

		/// <summary>
		/// Once this runs, a group held during the last Update reads as disabled. Press with Down
		/// false and PressDir without ignoreDisable then return false for it until every input in
		/// the group is released and Update and this method run again.
		/// </summary>
		public void UpdateDisable()
		{
			if (bSetInputDisable == true)
				bInputDisable = true;
			else
				bInputDisable = false;

			if (bSetInputAttackDisable == true)
				bInputAttackDisable = true;
			else
				bInputAttackDisable = false;

			if (bSetThumbDisable == true)
				bThumbDisable = true;
			else
				bThumbDisable = false;

			if (bSetShoulderDisable == true)
				bShoulderDisable = true;
			else
				bShoulderDisable = false;

			if (bSetDirDisable == true)
				bDirDisable = true;
			else
				bDirDisable = false;
		}

		/// <summary>
		/// Without ignoreDisable, returns true only when no direction was held at the last
		/// UpdateDisable, so holding Left blocks a new Up. With ignoreDisable true it reports any
		/// held direction. Names are matched case-sensitively as "Up", "Down", "Left" and "Right";
		/// any other string returns false.
		/// </summary>
		public bool PressDir(string strDir, bool ignoreDisable)
		{
			if (bDirDisable && !ignoreDisable)
				return false;

			if (strDir == "Up")
			{
				if (GamepadState.ThumbSticks.Left.Y > 0.15 || GamepadState.DPad.Up == ButtonState.Pressed)
					return true;
				else if (ksKeyState.IsKeyDown(dictKeys["UP"]))
					return true;
				else
					return false;
			}
			else if (strDir == "Down")
			{
				// Down needs the stick past 0.2, while the other three directions need only 0.15.
				if (GamepadState.ThumbSticks.Left.Y < -0.2f || GamepadState.DPad.Down == ButtonState.Pressed)
					return true;
				else if (ksKeyState.IsKeyDown(dictKeys["DOWN"]))
					return true;
				else
					return false;
			}
			else if (strDir == "Left")
			{
				if (GamepadState.ThumbSticks.Left.X < -0.15 || GamepadState.DPad.Left == ButtonState.Pressed)
					return true;
				else if (ksKeyState.IsKeyDown(dictKeys["LEFT"]))
					return true;
				else
					return false;
			}
			else if (strDir == "Right")
			{
				if (GamepadState.ThumbSticks.Left.X > 0.15 || GamepadState.DPad.Right == ButtonState.Pressed)
					return true;
				else if (ksKeyState.IsKeyDown(dictKeys["RIGHT"]))
					return true;
				else
					return false;
			}

			return false;
		}

		/// <summary>
		/// With Down true, returns whether the input is held now, ignoring the disable flags; with
		/// Down false, it also needs the group's disable flag to be clear.
		/// </summary>
		public bool Press(string strButton, bool Down)
		{
			//This checks if the button is pressed, if "Down" is set to true, this checks if it's being pressed
			// at all, if Down is set to false, this checks for only a new press.
			bool bValue = false;
			// Button names not listed below fall through the switch and return false.
			switch (strButton)
			{
				case "A":
					if ((Down || !bInputDisable) && (GamepadState.Buttons.A == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["A"])))
						bValue = true;
					break;
				case "B":
					if ((Down || !bInputDisable) && (GamepadState.Buttons.B == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["B"])))
						bValue = true;
					break;
				case "X":
					if ((Down || !bInputAttackDisable) && (GamepadState.Buttons.X == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["X"])))
						bValue = true;
					break;
				case "Y":
					if ((Down || !bInputAttackDisable) && (GamepadState.Buttons.Y == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["Y"])))
						bValue = true;
					break;
				case "Start":
					if ((Down || !bInputDisable) && (GamepadState.Buttons.Start == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["Start"])))
						bValue = true;
					break;
				case "Back":
					if ((Down || !bInputDisable) && (GamepadState.Buttons.Back == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["Back"])))
						bValue = true;
					break;
				case "LeftShoulder":
					if ((Down || !bShoulderDisable) && (GamepadState.Buttons.LeftShoulder == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["LS"])))
						bValue = true;
					break;
				case "RightShoulder":
					if ((Down || !bShoulderDisable) && (GamepadState.Buttons.RightShoulder == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["RS"])))
						bValue = true;
					break;
				case "LeftTrigger":
					// Triggers count as pressed above 0.2, matching the 0.2 below which Update
					// treats them as released.
					if ((Down || !bShoulderDisable) && (GamepadState.Triggers.Left > 0.2f || ksKeyState.IsKeyDown(dictKeys["LT"])))
						bValue = true;
					break;
				case "RightTrigger":
					if ((Down || !bShoulderDisable) && (GamepadState.Triggers.Right > 0.2f || ksKeyState.IsKeyDown(dictKeys["RT"])))
						bValue = true;
					break;
			}

			return bValue;
		}
	}
}
