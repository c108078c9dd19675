using System;

namespace EQlib
{
    /// <summary>
    /// Material property with Young's modulus and Poisson's ratio; setting either marks it as
    /// updated.
    /// </summary>
    public class IsotropicMaterial : Property
    {
        private double _youngsModulus;
        public double YoungsModulus
        {
            get => _youngsModulus;
            set
            {
                _youngsModulus = value;
                Updated = true;
            }
        }
        private double _poissonsRatio;
        public double PoissonsRatio
        {
            get => _poissonsRatio;
            set
            {
                _poissonsRatio = value;
                Updated = true;
            }
        }

        private IsotropicMaterial(Guid id, double youngsModulus, double poissonsRatio) : base(id)
        {
            _youngsModulus = youngsModulus;
            _poissonsRatio = poissonsRatio;
        }

        public override Property Duplicate()
        {
            return new IsotropicMaterial(ID, YoungsModulus, PoissonsRatio);
        }

        public static IsotropicMaterial Create(double youngsModulus, double poissonsRatio)
        {
            return new IsotropicMaterial(Guid.NewGuid(), youngsModulus, poissonsRatio);
        }

        /// <summary>
        /// No stiffness: an element with this material carries its prestress only.
        /// </summary>
        public static IsotropicMaterial Zero => Create(0, 0);
    }
}
