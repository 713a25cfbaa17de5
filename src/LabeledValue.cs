/*
 * Holds one length and one label behind plain get and set methods, with no checks; a new instance
 * gives 0 and null until each is set.
 */
namespace Opt_Del
{
    /// <summary>
    /// A piece length with its material label.
    /// </summary>
    public class LabeledValue
    {
        private double dblLength;
        private string strLabel;

        public void SetLength(double dblValue)
        {
            dblLength = dblValue;
        }

        public void SetLabel(string strValue)
        {
            strLabel = strValue;
        }

        public double GetLength()
        {
            return dblLength;
        }

        public string GetLabel()
        {
            return strLabel;
        }
    }
}
