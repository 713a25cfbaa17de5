namespace Opt_Del
{
    /// <summary>
    /// Placeholder for the hidden strings: decodes nothing and gives back the number it is given,
    /// as text, so each hidden string stays a distinct placeholder.
    /// </summary>
    public static class StringDecoder
    {
        public static string bt(int id)
        {
            return id.ToString();
        }
    }
}
