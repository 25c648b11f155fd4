/*
 * Turns lines of text into calls on the scene and the engine host, and echoes the screen after
 * each one. Run passes lines to Execute until input ends or Execute reports quit. Execute splits
 * each line into words and dispatches on the first. Tap finds an active object by its exact name
 * and drives its button or pointer handlers directly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// The typed input, one command a line: "joy X Y" holds the joystick in a direction (0 0 releases it),
    /// "tap NAME" taps the active button or object of that name, "wait N" runs N seconds of frames,
    /// "pause", "resume", and "quit". After each command the screen's texts are printed.
    /// </summary>
    public class Commands
    {
        private readonly ZooScene _scene;
        private readonly TextWriter _output;

        public Commands(ZooScene scene, TextWriter output)
        {
            _scene = scene;
            _output = output;
        }

        public void Run(TextReader input)
        {
            string line;
            // ReadLine returns null at end of input. A false from Execute also stops the loop, so
            // lines after "quit" are never read.
            while ((line = input.ReadLine()) != null)
            {
                if (!Execute(line)) break;
            }
        }

        /// <summary>Runs one command and prints the screen; false once the app has quit.</summary>
        public bool Execute(string line)
        {
            // RemoveEmptyEntries drops runs of spaces, so "joy  1   0" still gives three words. A
            // blank line gives none and is skipped with no echo and no screen print.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            _output.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "joy":
                    // Missing numbers read as 0, so "joy 1" becomes (1, 0) and a bare "joy" is the
                    // same as "joy 0 0".
                    _scene.Joystick(new Vector2(Number(words, 1), Number(words, 2)));
                    EngineHost.StepFrames(1);
                    break;
                case "tap":
                    // Joining the words again keeps names that contain spaces, so "tap Buy
                    // Enclosure 1" looks up "Buy Enclosure 1". Repeated spaces in the name
                    // collapse to one.
                    Tap(string.Join(" ", words.Skip(1)));
                    break;
                case "wait":
                    EngineHost.Step(Number(words, 1));
                    break;
                case "pause":
                    EngineHost.SendPause(true);
                    break;
                case "resume":
                    EngineHost.SendPause(false);
                    break;
                case "quit":
                    EngineHost.SendQuit();
                    _output.WriteLine("bye");
                    return false;
                // An unknown word prints the usage and skips the screen print.
                default:
                    _output.WriteLine("commands: joy X Y | tap NAME | wait SECONDS | pause | resume | quit");
                    return true;
            }
            PrintScreen();
            return true;
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same under any system locale. Text that is
        /// not a number throws out of Execute and Run.
        /// </summary>
        private static float Number(string[] words, int index)
            => words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0f;

        private void Tap(string name)
        {
            // FindObjectsOfType returns only active objects. If several share the name, the first
            // one returned is used.
            GameObject target = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
            EngineHost.Tap();
            if (target == null)
            {
                _output.WriteLine($"nothing named {name} on screen");
            }
            else if (target.TryGetComponent(out Button button))
            {
                if (button.interactable) button.onClick.Invoke();
            }
            else
            {
                // A target without a Button gets pointer down and then click. The event data is
                // built without an event system.
                var data = new PointerEventData(null);
                foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(data);
                foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(data);
            }
            EngineHost.StepFrames(1);
        }

        public void PrintScreen()
        {
            // Only enabled texts that have content are listed. Images are shown by their sprite's
            // name in brackets.
            foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
                _output.WriteLine($"  {text.gameObject.name}: {text.text}");
            foreach (Image image in Object.FindObjectsOfType<Image>().Where(i => i.enabled && i.sprite != null))
                _output.WriteLine($"  {image.gameObject.name}: [{image.sprite.name}]");
        }
    }
}
