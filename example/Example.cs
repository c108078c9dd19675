// Does Grasshopper's part for the plug-in: loads the plug-in assembly through its GH_AssemblyInfo
// and creates each of its components, printing their parameters.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Grasshopper.Kernel;

var assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EQlib.dll"));
var types = assembly.GetTypes().Where(t => !t.IsAbstract && (t.IsPublic || t.IsNotPublic)).ToList();

var info = (GH_AssemblyInfo)Activator.CreateInstance(types.Single(t => t.IsSubclassOf(typeof(GH_AssemblyInfo))));
Console.WriteLine($"{info.Name} {info.Id:B}\n{info.Description}");

foreach (var type in types.Where(t => t.IsSubclassOf(typeof(GH_Component))).OrderBy(t => t.FullName))
{
    var component = (GH_Component)Activator.CreateInstance(type);
    Console.WriteLine($"\n{component.Name} ({type.FullName}), {component.Category} > {component.SubCategory}");
    foreach (var (side, parameters) in new[] { ("in ", component.Params.Input), ("out", component.Params.Output) })
        foreach (var p in parameters)
            Console.WriteLine($"  {side} {p.Name} ({p.NickName}), {p.Access}");
}
