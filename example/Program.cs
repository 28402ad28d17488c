// The start: does Unity's part. Loads Menu, runs frames in real time and reads typed lines:
// press KEY | click NAME | type NAME TEXT | wait SECONDS. After each line it prints the visible texts.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

const string usage = "press KEY | click NAME | type NAME TEXT | wait SECONDS";
bool quit = false;
var clock = Stopwatch.StartNew();
// Filled by the reader thread and drained by the main loop, so frames keep running while input
// waits.
var lines = new BlockingCollection<string>();
Application.quitting += () => quit = true;
Scenes.Register();
SceneManager.LoadScene("Menu");
// Console.ReadLine blocks, so it runs on a background thread; end of input completes the queue,
// and the loop ends once the queue is drained.
new Thread(() =>
{
    for (string line; (line = Console.ReadLine()) != null;) lines.Add(line);
    lines.CompleteAdding();
}) { IsBackground = true }.Start();
// A first 0.3 s of frames lets the scene start up before the first print.
Frames(0.3);
Print();

while (!quit && !lines.IsCompleted)
{
    // Waits up to 16 ms; with no line, Frames(0) still ticks one frame, since its do-while body
    // runs at least once.
    if (!lines.TryTake(out var line, 16))
    {
        Frames(0);
        continue;
    }
    // At most three parts keep spaces in typed text: "type Name hello world" gives the text "hello
    // world".
    var words = line.Split(' ', 3);
    double wait = 0.3;
    try
    {
        switch (words[0])
        {
            case "press": InputAction.Press(words[1]); break;
            case "click": Scenes.Click(words[1]); break;
            case "type": Scenes.Type(words[1], words.Length > 2 ? words[2] : ""); break;
            case "wait": wait = double.Parse(words[1], CultureInfo.InvariantCulture); break;
            default: Console.WriteLine(usage); break;
        }
    }
    catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
    {
        Console.WriteLine(usage);
    }
    catch (InvalidOperationException)
    {
        Console.WriteLine($"Nothing to {line} on the screen.");
    }
    Frames(wait);
    if (!quit) Print();
}

void Frames(double seconds)
{
    var end = clock.Elapsed.TotalSeconds + seconds;
    do
    {
        var start = clock.Elapsed.TotalSeconds;
        Thread.Sleep(16);
        Engine.Tick((float)(clock.Elapsed.TotalSeconds - start));
    } while (!quit && clock.Elapsed.TotalSeconds < end);
}

void Print()
{
    Console.WriteLine("--- screen ---");
    Scenes.Screen().ForEach(Console.WriteLine);
}
