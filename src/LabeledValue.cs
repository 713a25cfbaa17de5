namespace Opt_Del
{
    /// <summary>
    /// A piece length with its material label.
    /// </summary>
    public class LabeledValue
    {
        private double dblLength;
        private string strLabel;

        //Sets the length
        public void av(double dblValue)
        {
            dblLength = dblValue;
        }

        //Sets the material label
        public void av(string strValue)
        {
            strLabel = strValue;
        }

        public double av()
        {
            return dblLength;
        }

        public string hp()
        {
            return strLabel;
        }
    }
}
