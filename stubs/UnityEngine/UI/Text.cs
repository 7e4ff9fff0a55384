// Stand-in for the Unity engine's UI Text: a component that holds the text it shows.
namespace UnityEngine.UI {

    public class Text : Behaviour {
        public string text { get; set; }
    }
}
