namespace WEB.WSTOOLS.clsRandom
{
    /// <summary>
    /// Espace de noms importe par TontinewebClasse.SouscriptionMobileBanking.cs (aucun membre n'y est appele)
    /// </summary>
    public static class ClasseRandom
    {
    }
}

namespace WEB.WSTOOLS.clsSDates
{
    /// <summary>
    /// Espace de noms importe par TontinewebClasse.SouscriptionMobileBanking.cs (aucun membre n'y est appele)
    /// </summary>
    public static class ClasseSDates
    {
    }
}

namespace WEB.WSTOOLS.clsMail
{
    /// <summary>
    /// Espace de noms importe par TontinewebClasse.SouscriptionMobileBanking.cs (aucun membre n'y est appele)
    /// </summary>
    public static class ClasseMail
    {
    }
}
