// Stand-in for the engine's input types: the keys and mouse buttons, and the key events the
// application hands to the UI controls.
using System;

namespace Engine
{
	public enum EKeys
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Enter = 13,
		Return = 13,
		Shift = 16,
		Control = 17,
		Alt = 18,
		Pause = 19,
		Escape = 27,
		Space = 32,
		PageUp = 33,
		PageDown = 34,
		End = 35,
		Home = 36,
		Left = 37,
		Up = 38,
		Right = 39,
		Down = 40,
		Insert = 45,
		Delete = 46,
		D0 = 48, D1, D2, D3, D4, D5, D6, D7, D8, D9,
		A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		F1 = 112, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
	}

	public enum EMouseButtons
	{
		Left,
		Right,
		Middle,
	}

	public class KeyEvent
	{
		EKeys key;

		public KeyEvent( EKeys key )
		{
			this.key = key;
		}

		public EKeys Key
		{
			get { return key; }
		}
	}

	public class KeyPressEvent
	{
		char keyChar;

		public KeyPressEvent( char keyChar )
		{
			this.keyChar = keyChar;
		}

		public char KeyChar
		{
			get { return keyChar; }
		}
	}
}
