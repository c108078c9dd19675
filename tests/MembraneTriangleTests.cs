/*
 * Checks the membrane triangle objective against closed-form energies for homogeneous
 * deformations, its gradient and Hessian against finite differences, and that its weight scales
 * all three linearly. Triangle builds the element on the reference nodes before moving them, so
 * every expected value is measured from the built positions. Expected energies use Green-Lagrange
 * strains of the deformation gradient F and the reference triangle's area.
 */
using System;
using System.Linq;
using EQlib.Objectives;
using Xunit;

namespace EQlib.Tests
{
    public class MembraneTriangleTests
    {
        // A triangle built on a, b, c with E = 1000 and t = 1, its nodes then moved by move.
        static MembraneTriangle Triangle(double nu, Vector3 prestress, Func<Vector3, Vector3> move,
            Vector3 a, Vector3 b, Vector3 c, double weight = 1)
        {
            var nodes = new[] { Node.Create(a), Node.Create(b), Node.Create(c) };
            var tri = new MembraneTriangle(nodes[0], nodes[1], nodes[2], 1000, nu, 1, prestress, weight, false);
            foreach (var node in nodes)
            {
                // The move comes after construction, so the strain is measured from the positions
                // a, b and c.
                node.Location = move(node.Location);
            }
            return tri;
        }

        [Fact]
        public void StretchedEnergyIsHalfEAreaStrainSquared()
        {
            var tri = Triangle(0, Vector3.Zero, p => new Vector3(1.01 * p.X, p.Y, p.Z),
                new Vector3(0, 0, 0), new Vector3(2, 0.5, 0), new Vector3(0.5, 1.5, 0));
            // Green strain for a stretch of 1.01: (1.0201 - 1) / 2 = 0.01005; with nu = 0 and no
            // shear, this is the only term.
            var eps = (1.01 * 1.01 - 1) / 2;
            // The triangle (0, 0), (2, 0.5), (0.5, 1.5) has area (2 · 1.5 - 0.5 · 0.5) / 2 =
            // 1.375.
            Assert.Equal(1, Derivatives.Energy(tri) / (0.5 * 1000 * 1.375 * eps * eps), 1e-9);
        }

        [Fact]
        public void EnergyHasPoissonShearAndPrestressWork()
        {
            // Edge a-b along x: the local frame is x, y. Strains (e0, e1, g = 2·ε12) of x' = F·x.
            var tri = Triangle(0.3, new Vector3(2, 1, 0.5),
                p => new Vector3(1.01 * p.X + 0.02 * p.Y, 0.005 * p.X + 0.99 * p.Y, 0),
                new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(0.5, 1.5, 0));
            // Green strains from the columns of F: e0 = (F11² + F21² - 1) / 2 and e1 = (F12² +
            // F22² - 1) / 2.
            double e0 = (1.01 * 1.01 + 0.005 * 0.005 - 1) / 2, e1 = (0.02 * 0.02 + 0.99 * 0.99 - 1) / 2;
            var g = 1.01 * 0.02 + 0.005 * 0.99;
            // Plane-stress modulus E / (1 - nu²), with nu² = 0.09.
            var d = 1000 / (1 - 0.09);
            // Area 1.5 times the strain energy, where 0.6 = 2nu and 0.35 = (1 - nu) / 2, plus the
            // prestress (2, 1, 0.5) times (e0, e1, g).
            var expected = 1.5 * (d / 2 * (e0 * e0 + e1 * e1 + 0.6 * e0 * e1 + 0.35 * g * g) + 2 * e0 + e1 + 0.5 * g);
            Assert.Equal(1, Derivatives.Energy(tri) / expected, 1e-9);
        }

        [Fact]
        public void GradientAndHessianMatchFiniteDifferences()
        {
            // The reference triangle is not in a coordinate plane and the move has out-of-plane
            // terms, so every coordinate's derivatives are exercised.
            var tri = Triangle(0.3, new Vector3(2, 1, 0.5),
                p => new Vector3(1.02 * p.X + 0.01 * p.Y, 0.03 * p.X + 0.98 * p.Y + 0.01 * p.Z, p.Z + 0.05 * p.X),
                new Vector3(0.1, -0.2, 0.3), new Vector3(2, 0.4, -0.5), new Vector3(0.3, 1.6, 0.8));
            Derivatives.AssertMatchFiniteDifferences(tri);
        }

        [Fact]
        public void TheWeightScalesEnergyGradientAndHessian()
        {
            // 9 = 3 nodes × 3 coordinates, and the Hessian is 9 × 9 = 81 entries.
            var (df, hm) = (new double[9], new double[81]);
            var (df2, hm2) = (new double[9], new double[81]);
            MembraneTriangle Weighted(double weight) => Triangle(0.3, new Vector3(2, 1, 0.5),
                p => new Vector3(1.02 * p.X + 0.01 * p.Y, 0.98 * p.Y, 0.05 * p.X),
                new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(0.5, 1.5, 0), weight);
            var f = Derivatives.Compute(Weighted(1), df, hm);
            var f2 = Derivatives.Compute(Weighted(2), df2, hm2);
            Assert.Equal(2 * f, f2, 6);
            // Each gradient and Hessian entry must double too, pairing entries in the same order.
            Assert.All(df.Concat(hm).Zip(df2.Concat(hm2), (a, b) => (a, b)), o => Assert.Equal(2 * o.a, o.b, 6));
        }
    }
}
