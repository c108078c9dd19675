namespace EQlib
{
    /// <summary>
    /// How an element's reference geometry follows the solve: Standard keeps the geometry the
    /// model was built from, URS moves it to the current geometry before each compute, VaReS to
    /// the solved geometry after each solve.
    /// </summary>
    public enum Strategies
    {
        Standard,
        URS,
        VaReS,
    }
}
