// A stand-in for the engine's UI module (UnityEngine.UI): the state of the components that src/
// reads and writes, drawn by nothing.
namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Text : Component
	{
		public string text = "";
	}

	public class Slider : Component
	{
		public float value;
	}
}
