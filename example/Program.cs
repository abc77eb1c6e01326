// The example host: it plays the game's part on the stand-in engine of stubs/. It starts the SDK,
// adds a small add-on menu through the public API, then runs one frame for each line of standard
// input and prints the line, what the window drew and the events it received.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using BattleRight.Core;
using BattleRight.SDK;
using BattleRight.SDK.UI;
using BattleRight.SDK.UI.Values;
using UnityEngine;

var events = new ConcurrentQueue<string>();

Bootstrap.Init();

var menu = MainMenu.AddMenu("example", "Example");
Watch(menu.Add(new MenuCheckBox("enabled", "Enabled")));
Watch(menu.Add(new MenuSlider("range", "Range", 0.5f, 1)));
Watch(menu.Add(new MenuIntSlider("count", "Count", 3, 10)));
Watch(menu.Add(new MenuComboBox("mode", "Mode", 0, new[] { "Fast", "Slow", "Off" })));
Watch(menu.Add(new MenuKeybind("toggle", "Toggle", KeyCode.T, isToggle: true)));
Watch(menu.Add(new MenuKeybind("hold", "Hold", KeyCode.H)));
menu.Add(new MenuLabel("Example add-on"));
menu.Add(new MenuSeparator(10));
Watch(menu.AddSubMenu("more", "More").Add(new MenuCheckBox("extra", "Extra", false)));

MainMenu.OnStateChange += open => events.Enqueue($"OnStateChange {open}");
MainMenu.Instance.OnMenuSelectionChanged += e =>
    events.Enqueue($"OnMenuSelectionChanged {e.OldMenu?.Name} -> {e.NewMenu.Name}");
MainMenu.OnSaveConfig += () => events.Enqueue("OnSaveConfig");

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Trim().Split(' ');
    float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
    KeyCode Key() => Enum.Parse<KeyCode>(words[1], true);

    try
    {
        switch (words[0])
        {
            case "": break;
            case "press": Engine.Press(Key()); break;
            case "hold": Engine.Hold(Key()); break;
            case "release": Engine.Release(Key()); break;
            case "click": Engine.Click(line.Trim().Substring(6)); break;
            case "slide": Engine.Slide(string.Join(" ", words[1..^1]), Number(words.Length - 1)); break;
            case "drag": Engine.Drag(new Vector2(Number(1), Number(2)), new Vector2(Number(3), Number(4))); break;
            case "up": Engine.MouseUp(); break;
            case "chat": GameChat.ChatIsFocused = words[1] switch { "on" => true, "off" => false, _ => throw new FormatException() }; break;
            default: throw new FormatException();
        }
    }
    catch (Exception e) when (e is FormatException or IndexOutOfRangeException or ArgumentException)
    {
        Console.WriteLine($"> {line}\n  cannot read this line, skipped");
        continue;
    }

    // One frame every 16 ms, as the game runs them.
    Thread.Sleep(16);
    Engine.Frame();

    Console.WriteLine($"> {line}");
    foreach (var drawn in Engine.Drawn) Console.WriteLine($"  {drawn}");
    while (events.TryDequeue(out var e)) Console.WriteLine($"  * {e}");
}

SpinWait.SpinUntil(() => !MainMenu.Instance.Saving);
while (events.TryDequeue(out var e)) Console.WriteLine($"  * {e}");

void Watch<T>(MenuValue<T> value) => value.OnValueChange +=
    e => events.Enqueue($"OnValueChange {value.Name}: {e.OldValue} -> {e.NewValue}");
