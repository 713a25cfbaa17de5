namespace Opt_Del
{
    /// <summary>
    /// The command that Excel calls: Excel-DNA registers this method as a macro.
    /// </summary>
    public static class AddIn
    {
        public static void ShowOptDel()
        {
            frmOptDel frmOpt = new frmOptDel();
            frmOpt.ShowDialog();
        }
    }
}
