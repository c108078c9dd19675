// Does Grasshopper's part for the plug-in: loads the plug-in assembly through its GH_AssemblyInfo
// and creates each of its components, printing their parameters; then wires one definition, a
// cable of two trusses between two supports under a load, solves it and prints the result.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;

// The plug-in assembly is loaded from the directory the program runs from, so the DLL must sit
// next to the executable.
var assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EQlib.dll"));
// IsNotPublic is false for nested types, so this keeps only concrete top-level types, public or
// not.
var types = assembly.GetTypes().Where(t => !t.IsAbstract && (t.IsPublic || t.IsNotPublic)).ToList();

// Single throws unless exactly one concrete GH_AssemblyInfo subclass is found.
var info = (GH_AssemblyInfo)Activator.CreateInstance(types.Single(t => t.IsSubclassOf(typeof(GH_AssemblyInfo))));
Console.WriteLine($"{info.Name} {info.Id:B}\n{info.Description}");

// Ordering by full name keeps the printed listing the same from run to run.
foreach (var type in types.Where(t => t.IsSubclassOf(typeof(GH_Component))).OrderBy(t => t.FullName))
{
    var component = (GH_Component)Activator.CreateInstance(type);
    Console.WriteLine($"\n{component.Name} ({type.FullName}), {component.Category} > {component.SubCategory}");
    // The side labels are both three characters wide, so the input and output lines align.
    foreach (var (side, parameters) in new[] { ("in ", component.Params.Input), ("out", component.Params.Output) })
        foreach (var p in parameters)
            Console.WriteLine($"  {side} {p.Name} ({p.NickName}), {p.Access}");
}

// The data arguments come in pairs: an input index, then the values for that input, all placed on
// branch {0}. For example, (0, new object[] { a, b }) puts a and b into input 0. An unknown type
// name makes GetType return null, and CreateInstance then throws.
GH_Component Make(string name, params object[] data)
{
    var component = (GH_Component)Activator.CreateInstance(assembly.GetType(name));
    for (var i = 0; i < data.Length; i += 2)
        component.Params.Input[(int)data[i]].AddVolatileDataList(new GH_Path(0), (object[])data[i + 1]);
    return component;
}

// The polyline runs through (0,0,0), (1,0,0) and (2,0,0). The supports below sit on its ends and
// the load on its middle point.
var truss = Make("EQlib.Plugin.Components.ConstructTruss",
    0, new object[] { new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(1, 0, 0), new Point3d(2, 0, 0) }) }, 3, new object[] { 10.0 });
var supports = Make("EQlib.Plugin.Components.ConstructSupportNode", 0, new object[] { new Point3d(0, 0, 0), new Point3d(2, 0, 0) });
var load = Make("EQlib.Plugin.Components.ConstructLoadNode", 0, new object[] { new Point3d(1, 0, 0) }, 1, new object[] { new Vector3d(0, 0, -5) });
var model = Make("EQlib.Plugin.Components.ConstructModel");
var solver = Make("EQnet.Plugin.Components.SolverComponents.SolveNewtonRaphsonComponent", 2, new object[] { 20 });
var residuals = Make("EQlib.Plugin.ModelComponents.GetResiduals");
// All three element components feed the model's first input.
foreach (var element in new[] { truss, supports, load })
    model.Params.Input[0].AddSource(element.Params.Output[0]);
solver.Params.Input[0].AddSource(model.Params.Output[0]);
residuals.Params.Input[0].AddSource(solver.Params.Output[0]);
// Components are expired from upstream to downstream.
foreach (var component in new[] { truss, supports, load, model, solver, residuals })
    component.ExpireSolution(true);

// Single throws unless the solver's second output holds exactly one non-null item.
Console.WriteLine($"\nSolved: residual norm {solver.Params.Output[1].VolatileData.AllData(true).Single()}");
var locations = residuals.Params.Output[0].VolatileData.AllData(true).ToList();
var forces = residuals.Params.Output[1].VolatileData.AllData(true).ToList();
// Locations and residuals are paired by index.
for (var i = 0; i < locations.Count; i++)
    Console.WriteLine($"  node at {locations[i]}, residual {forces[i]}");
