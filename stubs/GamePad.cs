// Stand-in for the Xbox controller, which these machines lack. A connected pad answers as it
// is; otherwise the keyboard plays player one's pad: A, B, X, Y for those buttons, Enter for
// Start, Backspace for Back and the arrow keys for the D-pad. Tests hold keys through Pressed.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace CrazyWizard
{
    static class GamePad
    {
        internal static Keys[] Pressed;

        internal static GamePadState GetState(PlayerIndex playerIndex)
        {
            GamePadState pad = Microsoft.Xna.Framework.Input.GamePad.GetState(playerIndex);
            if (pad.IsConnected || playerIndex != PlayerIndex.One)
                return pad;

            KeyboardState keys = Pressed != null ? new KeyboardState(Pressed) : Keyboard.GetState();
            Buttons buttons = 0;
            if (keys.IsKeyDown(Keys.A)) buttons |= Buttons.A;
            if (keys.IsKeyDown(Keys.B)) buttons |= Buttons.B;
            if (keys.IsKeyDown(Keys.X)) buttons |= Buttons.X;
            if (keys.IsKeyDown(Keys.Y)) buttons |= Buttons.Y;
            if (keys.IsKeyDown(Keys.Enter)) buttons |= Buttons.Start;
            if (keys.IsKeyDown(Keys.Back)) buttons |= Buttons.Back;
            if (keys.IsKeyDown(Keys.Up)) buttons |= Buttons.DPadUp;
            if (keys.IsKeyDown(Keys.Down)) buttons |= Buttons.DPadDown;
            if (keys.IsKeyDown(Keys.Left)) buttons |= Buttons.DPadLeft;
            if (keys.IsKeyDown(Keys.Right)) buttons |= Buttons.DPadRight;
            return new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
        }
    }
}
