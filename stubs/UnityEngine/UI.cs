// Stand-in for the engine, written from the scripts' calls: the canvas, text and buttons of the menus.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        /// <summary>
        /// Host: what the scene wires to a press.
        /// </summary>
        public System.Action onClick;
    }
}
