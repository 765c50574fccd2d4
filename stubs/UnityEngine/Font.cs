// Stand-in for the Unity engine's Font and CharacterInfo: every character has a plain width.
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }


    public struct CharacterInfo
    {
        public int index;
        public float width;
        public int size;
    }


    public sealed class Font : Object
    {
        public Material material;

        public Font()
        {
        }

        public void RequestCharactersInTexture(string characters, int size, FontStyle style)
        {
        }

        // Half the size for narrow (ASCII) characters, the full size for wide ones.
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            int s = size > 0 ? size : 16;
            info = new CharacterInfo { index = ch, size = s, width = ch < 0x2E80 ? s / 2f : s };
            return true;
        }
    }
}
