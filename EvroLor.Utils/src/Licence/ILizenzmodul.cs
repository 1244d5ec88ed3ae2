namespace EvroLor.Utils.Licence
{
    /// <summary>
    /// Lizenz eines Produkts oder Moduls
    /// </summary>
    public interface ILizenzmodul
    {
    }
}
