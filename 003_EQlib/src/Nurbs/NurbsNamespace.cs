// MembraneTriangle.cs opens EQlib.Nurbs and uses none of it: this declares the namespace until the
// Nurbs types are in the build, and can go then.
namespace EQlib.Nurbs
{
}
