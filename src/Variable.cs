/*
 * Holds one numeric value with an active flag, bounds, two bound multipliers and an external
 * force, the last three starting at zero. Instances come only from Create, whose defaults make an
 * active variable with infinite bounds.
 */
using System.Diagnostics;

namespace EQlib {
    [DebuggerDisplay("{" + nameof(Value) + "}")]
    public class Variable {
        Variable(double value, bool isActive, double lowerBound, double upperBound) {
            Value = value;
            IsActive = isActive;
            LowerBound = lowerBound;
            UpperBound = upperBound;
        }

        public static Variable Create(double value, bool isActive = true, double lowerBound = double.NegativeInfinity, double upperBound = double.PositiveInfinity) {
            return new Variable(value, isActive, lowerBound, upperBound);
        }

        public double Value { get; set; }

        public bool IsActive { get; set; }

        public double ExternalForce { get; set; }

        public double LowerBound { get; set; }

        public double UpperBound { get; set; }

        public double LowerBoundMultiplier { get; set; }

        public double UpperBoundMultiplier { get; set; }

        /// <summary>
        /// Lets a Variable be used as a double; converting a null reference throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator double(Variable variable) {
            return variable.Value;
        }
    }
}
