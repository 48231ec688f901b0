// The start: plays Unity's part for the scripts and no more. It builds the scene, then reads lines from standard
// input: "Menu.Play" or "SinglePlayer.setRotateInt 1" presses that button, "wait 1.5" lets that much game time pass.
// After each line it prints what the screen shows. It ends at the end of input or when the game quits.
using System;
using UnityEngine;

var quit = false;
Application.quitting += () => quit = true;
GolfScene.Load();
Console.WriteLine(GolfScene.Screen());
for (string line; !quit && (line = Console.ReadLine()) != null;)
{
    if (line.Trim().Length > 0)
    {
        try
        {
            Console.WriteLine(GolfScene.Press(line) ?? GolfScene.Screen());
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("type a button such as Menu.Courses 0, or wait 1.5");
        }
    }
}
