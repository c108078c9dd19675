namespace EQlib
{
    public class ModelSettings
    {
        /// <summary>
        /// Points closer than this share a node.
        /// </summary>
        public double AbsoluteTolerance { get; set; }
    }
}
