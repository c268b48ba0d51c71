/*
 * Runs a tic-tac-toe puzzle in which the player places X by clicking buttons named
 * "button_XO_<x>_<y>", and the computer answers with an O in a random empty cell. The base
 * PuzzleTemplate class loads the layout named in resourceName, and OnAttach hooks every matching
 * button to ClickButton. Each click records an X and then checks, in order, for an X win, a full
 * board, and an O win after the computer's move. An X win schedules PuzzleComplete after 2
 * seconds. A draw or an O win schedules a fade-out with the window disabled. TestForVictory also
 * reveals the strike-through line control for the winning row, column or diagonal.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.UISystem;
using GameEntities;

namespace Game
{
	public class XOWindow : PuzzleTemplate
	{
        public enum XOStatus
        {
            None = 0,
            X = 1,
            O = 2
        }

        /// <summary>
        /// The board is indexed [x, y] and every cell starts as None. Rows in TestForVictory hold y
        /// fixed, and columns hold x fixed.
        /// </summary>
        XOStatus[,] pole = new XOStatus[3, 3];

        public XOWindow()
        {
            resourceName = @"Gui\MyGUI\KrestikiPuzzle.gui";
        }

        protected override void OnAttach()
        {
            base.OnAttach();

            // The buttons live inside the child control whose name equals this control's Name.
            foreach (Control testControl in Controls[Name].Controls)
            {
                if (testControl.Name.StartsWith("button_XO"))
                {
                    Button MyButton = testControl as Button;
                    if (MyButton != null)
                        MyButton.Click += new Button.ClickDelegate(ClickButton);
                }
            }
        }

        void ClickButton(object sender)
        {
            Button button = sender as Button;
            if (button != null)
            {
                // Active marks the button as used by the player, so DisableAllButtons leaves it
                // visible.
                button.Active = true;

                string cellName = button.Name;
                // "button_XO_2_0" becomes "2_0", which splits into x = 2 and y = 0.
                cellName = cellName.Replace("button_XO_", "");
                string[] pos = cellName.Split('_');

                int xPos = int.Parse(pos[0]);
                int yPos = int.Parse(pos[1]);

                // Clicks on a cell that is already taken are ignored.
                if (pole[xPos, yPos] != XOStatus.None)
                    return;

                pole[xPos, yPos] = XOStatus.X;

                if (TestForVictory(XOStatus.X))
                {
                    DisableAllButtons();
                    HOFunctorMgr.Instance.AddFunctor(2.0f, delegate(object arg)
                    {
                        PuzzleComplete();
                        return 0.0f;
                    }, this);
                    return;
                }

                // X moves first, so the ninth mark is always an X. Checking for a full board here,
                // before ChuckhaTurn, means the computer always finds an empty cell and its retry
                // loop ends. A full board where X has just won counts as a win.
                if (TestNichia())
                {
                    DisableAllButtons();
                    HOFunctorMgr.Instance.AddFunctor(2.0f, delegate(object arg)
                    {
                        // m_status and enabled belong to the base class. Setting FadeOff starts
                        // the base slide-out, and clearing enabled stops further input.
                        m_status = WindowStatus.WindowFadeOff;
                        enabled = false;
                        return 0.0f;
                    }, this);
                    return;
                }

                ChuckhaTurn();
                if (TestForVictory(XOStatus.O))
                {
                    DisableAllButtons();
                    HOFunctorMgr.Instance.AddFunctor(2.0f, delegate(object arg)
                    {
                        m_status = WindowStatus.WindowFadeOff;
                        enabled = false;
                        return 0.0f;
                    }, this);
                }
            }
        }

        /// <summary>
        /// Returns true only when no cell is None. It does not check who has won.
        /// </summary>
        bool TestNichia()
        {
            bool isTheEnd = true;
            for ( int iter = 0; iter < 3; iter++ )
                for ( int iter1 = 0; iter1 < 3; iter1++)
                {
                    if ( pole[iter, iter1] == XOStatus.None )
                        isTheEnd = false;
                }
            return isTheEnd;
        }

        // hide and disable all buttons that were not used
        void DisableAllButtons()
        {
            foreach (Control testControl in Controls[Name].Controls)
            {
                Button MyButton = testControl as Button;
                // Only untouched buttons are hidden. Player cells are Active, and computer cells
                // were already disabled by ChuckhaTurn, so both stay visible.
                if (MyButton != null && (!MyButton.Active && MyButton.Enable))
                {
                    MyButton.Visible = false;
                    MyButton.Enable = false;
                }
            }
        }

        void ChuckhaTurn()
        {
            int xPos = 0, yPos = 0;
            do
            {
                // Picks random cells until it finds an empty one. Next() % 3 always gives 0, 1 or
                // 2.
                xPos = World.Instance.Random.Next() % 3;
                yPos = World.Instance.Random.Next() % 3;
            } while (pole[xPos, yPos] != XOStatus.None);
            pole[xPos, yPos] = XOStatus.O;

            // Disabling the button for the O's cell stops the player from clicking it.
            Controls[Name].Controls["button_XO_" + xPos + "_" + yPos].Enable = false;
        }

        bool TestForVictory(XOStatus a_status)
        {
            // The first matching line is revealed and the method returns at once, so at most one
            // line control is shown per call.
            if (pole[0, 0] == a_status && pole[1, 0] == a_status && pole[2, 0] == a_status)
            {
                Controls[Name].Controls["Line_Top"].Visible = true;
                return true;
            }
            if (pole[0, 1] == a_status && pole[1, 1] == a_status && pole[2, 1] == a_status)
            {
                Controls[Name].Controls["Line_Center"].Visible = true;
                return true;
            }
            if (pole[0, 2] == a_status && pole[1, 2] == a_status && pole[2, 2] == a_status)
            {
                Controls[Name].Controls["Line_Bottom"].Visible = true;
                return true;
            }
            if (pole[0, 0] == a_status && pole[0, 1] == a_status && pole[0, 2] == a_status)
            {
                Controls[Name].Controls["Line_Left"].Visible = true;
                return true;
            }
            if (pole[1, 0] == a_status && pole[1, 1] == a_status && pole[1, 2] == a_status)
            {
                Controls[Name].Controls["Line_Middle"].Visible = true;
                return true;
            }
            if (pole[2, 0] == a_status && pole[2, 1] == a_status && pole[2, 2] == a_status)
            {
                Controls[Name].Controls["Line_Right"].Visible = true;
                return true;
            }
            if (pole[0, 0] == a_status && pole[1, 1] == a_status && pole[2, 2] == a_status)
            {
                Controls[Name].Controls["Line_ULBR"].Visible = true;
                return true;
            }
            if (pole[2, 0] == a_status && pole[1, 1] == a_status && pole[0, 2] == a_status)
            {
                Controls[Name].Controls["Line_URBL"].Visible = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Detaches the window and tells GameMap the dialog closed under Name plus "Complete". For
        /// example, a control named "XO" reports "XOComplete". It always returns false.
        /// </summary>
        protected bool TestForComplite()
        {
            SetShouldDetach();
            GameMap.Instance.OnDialogClosed(Name + "Complete");
            return false;
        }

        protected override void OnTick(float delta)
        {
            base.OnTick(delta);
        }
    }
}
