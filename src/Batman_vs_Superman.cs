/// <summary>
/// Runs a two-player keyboard game in a Small Basic graphics window: two image sprites race to
/// touch a treasure image, which jumps to a random spot after each pickup. _Main builds the window,
/// sprites and score text, hooks onkeydown and onkeyup, then polls forever. The key handlers only
/// set or clear eight shared string flags. Each 30 ms tick moves each sprite by speed for every
/// flag that reads "True", then calls checkcollision. checkcollision raises the matching score,
/// refreshes the text, calls playsound and resettreasure, and ends the program once a score equals
/// 10.
/// </summary>
internal sealed class _SmallBasicProgram
{
  /// <summary>
  /// Pickups for the first sprite. checkcollision compares it with 10 to end the game, and since it
  /// rises by 1 per pickup it always meets 10 exactly.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive supermanscore;
  
  private static Microsoft.SmallBasic.Library.Primitive batmanscore;
  
  /// <summary>
  /// Name of the text shape returned by Shapes.AddText. Every score change rewrites its whole text
  /// from both scores.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive scoretext;
  
  private static Microsoft.SmallBasic.Library.Primitive supermanimage;
  
  private static Microsoft.SmallBasic.Library.Primitive batmanimage;
  
  private static Microsoft.SmallBasic.Library.Primitive treasureimage;
  
  /// <summary>
  /// Shape names returned by Shapes.AddImage and passed to Move, GetLeft and GetTop. They identify
  /// the sprites; positions are always read back from Shapes rather than stored here.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive superman;
  
  private static Microsoft.SmallBasic.Library.Primitive batman;
  
  private static Microsoft.SmallBasic.Library.Primitive treasure;
  
  /// <summary>
  /// Pixels moved per held direction per tick. With the 30 ms delay this is roughly up to 330
  /// pixels per second on each axis.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive speed;
  
  private static Microsoft.SmallBasic.Library.Primitive gameover;
  
  /// <summary>
  /// Direction flags for the first sprite, stored as the strings "True" or "False" and compared as
  /// strings in the loop. onkeydown sets them and onkeyup clears them, so a sprite keeps moving for
  /// as long as its key is held.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive moveup1;
  
  private static Microsoft.SmallBasic.Library.Primitive movedown1;
  
  private static Microsoft.SmallBasic.Library.Primitive moveleft1;
  
  private static Microsoft.SmallBasic.Library.Primitive moveright1;
  
  /// <summary>
  /// Same kind of flags for the second sprite, driven by the arrow keys.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive moveup2;
  
  private static Microsoft.SmallBasic.Library.Primitive movedown2;
  
  private static Microsoft.SmallBasic.Library.Primitive moveleft2;
  
  private static Microsoft.SmallBasic.Library.Primitive moveright2;
  
  /// <summary>
  /// Key name read by whichever key handler ran last. Each handler reads it straight back, so its
  /// value between events does not matter.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive key;
  
  internal static void _Main()
  {
    Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
    Microsoft.SmallBasic.Library.GraphicsWindow.Title = ((Microsoft.SmallBasic.Library.Primitive)("Superman vs Batman"));
    Microsoft.SmallBasic.Library.GraphicsWindow.Width = ((Microsoft.SmallBasic.Library.Primitive)(600));
    Microsoft.SmallBasic.Library.GraphicsWindow.Height = ((Microsoft.SmallBasic.Library.Primitive)(400));
    // Background is drawn once onto the window surface, stretched to the 600 by 400 size, and the
    // shapes added afterwards appear above it.
    Microsoft.SmallBasic.Library.GraphicsWindow.DrawResizedImage(((Microsoft.SmallBasic.Library.Primitive)("C:\\Users\\Garrovel\\Pictures\\back-ground.jpg")), ((Microsoft.SmallBasic.Library.Primitive)(0)), ((Microsoft.SmallBasic.Library.Primitive)(0)), Microsoft.SmallBasic.Library.GraphicsWindow.Width, Microsoft.SmallBasic.Library.GraphicsWindow.Height);
    supermanscore = ((Microsoft.SmallBasic.Library.Primitive)(0));
    batmanscore = ((Microsoft.SmallBasic.Library.Primitive)(0));
    // Initial text matches the zero scores set just above. All later text comes from
    // checkcollision.
    scoretext = Microsoft.SmallBasic.Library.Shapes.AddText(((Microsoft.SmallBasic.Library.Primitive)("Superman: 0 | Batman: 0")));
    Microsoft.SmallBasic.Library.Shapes.Move(scoretext, ((Microsoft.SmallBasic.Library.Primitive)(10)), ((Microsoft.SmallBasic.Library.Primitive)(10)));
    supermanimage = ((Microsoft.SmallBasic.Library.Primitive)("C:\\Users\\Garrovel\\Pictures\\superman.png"));
    batmanimage = ((Microsoft.SmallBasic.Library.Primitive)("C:\\Users\\Garrovel\\Pictures\\batman.png"));
    treasureimage = ((Microsoft.SmallBasic.Library.Primitive)("C:\\Users\\Garrovel\\Pictures\\treasure.png"));
    superman = Microsoft.SmallBasic.Library.Shapes.AddImage(supermanimage);
    batman = Microsoft.SmallBasic.Library.Shapes.AddImage(batmanimage);
    treasure = Microsoft.SmallBasic.Library.Shapes.AddImage(treasureimage);
    // GetRandomNumber(500) and GetRandomNumber(300) give a left of 1 to 500 and a top of 1 to 300.
    // This keeps each top-left corner at least 100 pixels from the right and bottom edges of the
    // 600 by 400 window.
    Microsoft.SmallBasic.Library.Shapes.Move(superman, Microsoft.SmallBasic.Library.Math.GetRandomNumber(((Microsoft.SmallBasic.Library.Primitive)(500))), Microsoft.SmallBasic.Library.Math.GetRandomNumber(((Microsoft.SmallBasic.Library.Primitive)(300))));
    Microsoft.SmallBasic.Library.Shapes.Move(batman, Microsoft.SmallBasic.Library.Math.GetRandomNumber(((Microsoft.SmallBasic.Library.Primitive)(500))), Microsoft.SmallBasic.Library.Math.GetRandomNumber(((Microsoft.SmallBasic.Library.Primitive)(300))));
    Microsoft.SmallBasic.Library.Shapes.Move(treasure, Microsoft.SmallBasic.Library.Math.GetRandomNumber(((Microsoft.SmallBasic.Library.Primitive)(500))), Microsoft.SmallBasic.Library.Math.GetRandomNumber(((Microsoft.SmallBasic.Library.Primitive)(300))));
    speed = ((Microsoft.SmallBasic.Library.Primitive)(10));
    gameover = ((Microsoft.SmallBasic.Library.Primitive)("False"));
    Microsoft.SmallBasic.Library.Sound.Play(((Microsoft.SmallBasic.Library.Primitive)("C:\\Users\\Garrovel\\Music\\Nintendo Wii Shop - Background Music (HD) (1).mp4")));
    // All flags start as "False" before the handlers are attached, so the loop moves nothing until
    // a key is pressed.
    moveup1 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
    movedown1 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
    moveleft1 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
    moveright1 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
    moveup2 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
    movedown2 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
    moveleft2 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
    moveright2 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
    // Handlers take no arguments: they read GraphicsWindow.LastKey themselves and reach the loop
    // only through the move flags.
    Microsoft.SmallBasic.Library.GraphicsWindow.KeyDown += new Microsoft.SmallBasic.Library.SmallBasicCallback(onkeydown);
    Microsoft.SmallBasic.Library.GraphicsWindow.KeyUp += new Microsoft.SmallBasic.Library.SmallBasicCallback(onkeyup);
    for (
    ; ;
    )
    {
      // The condition is the constant "True", so this break is never taken and the loop runs until
      // checkcollision calls Program.End.
      if (!(Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(((Microsoft.SmallBasic.Library.Primitive)("True"))))) {
        break;
      }
      // Each flag is tested on its own, so held directions combine. W and D together move up 10
      // and right 10 in one tick, while W and S together move up 10 then down 10 and cancel out.
      if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((moveup1 == ((Microsoft.SmallBasic.Library.Primitive)("True"))))) {
        Microsoft.SmallBasic.Library.Shapes.Move(superman, Microsoft.SmallBasic.Library.Shapes.GetLeft(superman), (Microsoft.SmallBasic.Library.Shapes.GetTop(superman) - speed));
      }
      if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((movedown1 == ((Microsoft.SmallBasic.Library.Primitive)("True"))))) {
        Microsoft.SmallBasic.Library.Shapes.Move(superman, Microsoft.SmallBasic.Library.Shapes.GetLeft(superman), (Microsoft.SmallBasic.Library.Shapes.GetTop(superman) + speed));
      }
      if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((moveleft1 == ((Microsoft.SmallBasic.Library.Primitive)("True"))))) {
        Microsoft.SmallBasic.Library.Shapes.Move(superman, (Microsoft.SmallBasic.Library.Shapes.GetLeft(superman) - speed), Microsoft.SmallBasic.Library.Shapes.GetTop(superman));
      }
      if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((moveright1 == ((Microsoft.SmallBasic.Library.Primitive)("True"))))) {
        Microsoft.SmallBasic.Library.Shapes.Move(superman, (Microsoft.SmallBasic.Library.Shapes.GetLeft(superman) + speed), Microsoft.SmallBasic.Library.Shapes.GetTop(superman));
      }
      // Second sprite follows the same per-flag rules, after the first sprite has finished its
      // moves for this tick.
      if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((moveup2 == ((Microsoft.SmallBasic.Library.Primitive)("True"))))) {
        Microsoft.SmallBasic.Library.Shapes.Move(batman, Microsoft.SmallBasic.Library.Shapes.GetLeft(batman), (Microsoft.SmallBasic.Library.Shapes.GetTop(batman) - speed));
      }
      if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((movedown2 == ((Microsoft.SmallBasic.Library.Primitive)("True"))))) {
        Microsoft.SmallBasic.Library.Shapes.Move(batman, Microsoft.SmallBasic.Library.Shapes.GetLeft(batman), (Microsoft.SmallBasic.Library.Shapes.GetTop(batman) + speed));
      }
      if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((moveleft2 == ((Microsoft.SmallBasic.Library.Primitive)("True"))))) {
        Microsoft.SmallBasic.Library.Shapes.Move(batman, (Microsoft.SmallBasic.Library.Shapes.GetLeft(batman) - speed), Microsoft.SmallBasic.Library.Shapes.GetTop(batman));
      }
      if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((moveright2 == ((Microsoft.SmallBasic.Library.Primitive)("True"))))) {
        Microsoft.SmallBasic.Library.Shapes.Move(batman, (Microsoft.SmallBasic.Library.Shapes.GetLeft(batman) + speed), Microsoft.SmallBasic.Library.Shapes.GetTop(batman));
      }
      // Collision is tested after both sprites have moved, so it sees their newest positions for
      // this tick.
      checkcollision();
      // Pause between ticks sets the game pace; both speed and the collision timing depend on this
      // 30 ms.
      Microsoft.SmallBasic.Library.Program.Delay(((Microsoft.SmallBasic.Library.Primitive)(30)));
    }
    Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
    Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
  }
  
  /// <summary>
  /// Maps one pressed key to one flag through an else-if chain: W, S, A and D drive the first
  /// sprite, and Up, Down, Left and Right drive the second. Any other key changes nothing. Holding
  /// two keys works because each press arrives as its own event and sets its own flag.
  /// </summary>
  internal static void onkeydown()
  {
    key = Microsoft.SmallBasic.Library.GraphicsWindow.LastKey;
    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("W"))))) {
      moveup1 = ((Microsoft.SmallBasic.Library.Primitive)("True"));
    }
    else {
      if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("S"))))) {
        movedown1 = ((Microsoft.SmallBasic.Library.Primitive)("True"));
      }
      else {
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("A"))))) {
          moveleft1 = ((Microsoft.SmallBasic.Library.Primitive)("True"));
        }
        else {
          if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("D"))))) {
            moveright1 = ((Microsoft.SmallBasic.Library.Primitive)("True"));
          }
          else {
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("Up"))))) {
              moveup2 = ((Microsoft.SmallBasic.Library.Primitive)("True"));
            }
            else {
              if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("Down"))))) {
                movedown2 = ((Microsoft.SmallBasic.Library.Primitive)("True"));
              }
              else {
                if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("Left"))))) {
                  moveleft2 = ((Microsoft.SmallBasic.Library.Primitive)("True"));
                }
                else {
                  if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("Right"))))) {
                    moveright2 = ((Microsoft.SmallBasic.Library.Primitive)("True"));
                  }
                }
              }
            }
          }
        }
      }
    }
  }
  
  /// <summary>
  /// Mirror of onkeydown that clears the flag for the released key. Releasing W while D is still
  /// held stops only the upward movement.
  /// </summary>
  internal static void onkeyup()
  {
    key = Microsoft.SmallBasic.Library.GraphicsWindow.LastKey;
    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("W"))))) {
      moveup1 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
    }
    else {
      if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("S"))))) {
        movedown1 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
      }
      else {
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("A"))))) {
          moveleft1 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
        }
        else {
          if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("D"))))) {
            moveright1 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
          }
          else {
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("Up"))))) {
              moveup2 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
            }
            else {
              if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("Down"))))) {
                movedown2 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
              }
              else {
                if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("Left"))))) {
                  moveleft2 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
                }
                else {
                  if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((key == ((Microsoft.SmallBasic.Library.Primitive)("Right"))))) {
                    moveright2 = ((Microsoft.SmallBasic.Library.Primitive)("False"));
                  }
                }
              }
            }
          }
        }
      }
    }
  }
  
  /// <summary>
  /// Tests the first sprite against the treasure and, only if that misses, the second. A hit means
  /// the top-left corners differ by less than 30 pixels on both axes. Example: a sprite at (100,
  /// 200) and the treasure at (125, 180) give gaps of 25 and 20, both under 30, so it scores; at
  /// (135, 180) the 35 gap misses.
  /// </summary>
  internal static void checkcollision()
  {
    // op_And joins the two distance tests. Because of the outer else, when both sprites touch the
    // treasure on the same tick only the first scores. The treasure then moves before the second
    // sprite is checked on a later tick.
    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(((Microsoft.SmallBasic.Library.Primitive.op_And((Microsoft.SmallBasic.Library.Math.Abs((Microsoft.SmallBasic.Library.Shapes.GetLeft(superman) - Microsoft.SmallBasic.Library.Shapes.GetLeft(treasure))) < ((Microsoft.SmallBasic.Library.Primitive)(30))), (Microsoft.SmallBasic.Library.Math.Abs((Microsoft.SmallBasic.Library.Shapes.GetTop(superman) - Microsoft.SmallBasic.Library.Shapes.GetTop(treasure))) < ((Microsoft.SmallBasic.Library.Primitive)(30)))))))) {
      // Score rises before the text update and the win test, so both use the new value.
      supermanscore += ((Microsoft.SmallBasic.Library.Primitive)(1));
      Microsoft.SmallBasic.Library.Shapes.SetText(scoretext, (((((Microsoft.SmallBasic.Library.Primitive)("Superman: ")) + supermanscore) + ((Microsoft.SmallBasic.Library.Primitive)(" | Batman: "))) + batmanscore));
      playsound();
      // Win test is equality with 10. Since scores start at 0 and rise by 1, the tenth pickup
      // shows a message box titled Game Over and calls Program.End.
      if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((supermanscore == ((Microsoft.SmallBasic.Library.Primitive)(10))))) {
        Microsoft.SmallBasic.Library.GraphicsWindow.ShowMessage(((Microsoft.SmallBasic.Library.Primitive)("Superman хожлоо!")), ((Microsoft.SmallBasic.Library.Primitive)("Game Over")));
        Microsoft.SmallBasic.Library.Program.End();
      }
      // Moving the treasure away is what stops the same contact from scoring again 30 ms later.
      // Without it, a sprite resting on the treasure would score every tick.
      resettreasure();
    }
    else {
      // Same test and steps for the second sprite, reached only when the first sprite did not
      // touch the treasure this tick.
      if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(((Microsoft.SmallBasic.Library.Primitive.op_And((Microsoft.SmallBasic.Library.Math.Abs((Microsoft.SmallBasic.Library.Shapes.GetLeft(batman) - Microsoft.SmallBasic.Library.Shapes.GetLeft(treasure))) < ((Microsoft.SmallBasic.Library.Primitive)(30))), (Microsoft.SmallBasic.Library.Math.Abs((Microsoft.SmallBasic.Library.Shapes.GetTop(batman) - Microsoft.SmallBasic.Library.Shapes.GetTop(treasure))) < ((Microsoft.SmallBasic.Library.Primitive)(30)))))))) {
        batmanscore += ((Microsoft.SmallBasic.Library.Primitive)(1));
        Microsoft.SmallBasic.Library.Shapes.SetText(scoretext, (((((Microsoft.SmallBasic.Library.Primitive)("Superman: ")) + supermanscore) + ((Microsoft.SmallBasic.Library.Primitive)(" | Batman: "))) + batmanscore));
        playsound();
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((batmanscore == ((Microsoft.SmallBasic.Library.Primitive)(10))))) {
          Microsoft.SmallBasic.Library.GraphicsWindow.ShowMessage(((Microsoft.SmallBasic.Library.Primitive)("Batman хожлоо!")), ((Microsoft.SmallBasic.Library.Primitive)("Game Over")));
          Microsoft.SmallBasic.Library.Program.End();
        }
        resettreasure();
      }
    }
  }
  
  /// <summary>
  /// Plays the pickup sound once for each scored pickup, from either branch of checkcollision.
  /// </summary>
  internal static void playsound()
  {
    // Stopping first resets the clip, so Play starts it from the beginning for each pickup.
    Microsoft.SmallBasic.Library.Sound.Stop(((Microsoft.SmallBasic.Library.Primitive)("C:\\Users\\Garrovel\\Music\\ding.wav")));
    Microsoft.SmallBasic.Library.Sound.Play(((Microsoft.SmallBasic.Library.Primitive)("C:\\Users\\Garrovel\\Music\\ding.wav")));
  }
  
  /// <summary>
  /// Moves the treasure to a new random place, using the same ranges as at start-up: left 1 to 500
  /// and top 1 to 300.
  /// </summary>
  internal static void resettreasure()
  {
    // The new place is not checked against the sprites. It can land within 30 pixels of one, which
    // then scores on the next tick.
    Microsoft.SmallBasic.Library.Shapes.Move(treasure, Microsoft.SmallBasic.Library.Math.GetRandomNumber(((Microsoft.SmallBasic.Library.Primitive)(500))), Microsoft.SmallBasic.Library.Math.GetRandomNumber(((Microsoft.SmallBasic.Library.Primitive)(300))));
  }
}
