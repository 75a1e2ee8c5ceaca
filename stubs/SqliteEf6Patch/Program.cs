// Build-time tool, not part of the site. System.Data.SQLite.EF6 1.0.115.5, the only EF6 provider served,
// is built for System.Data.SQLite 1.0.x, whose native interop is missing here; System.Data.SQLite 2.0.4 runs
// on the system's libsqlite3. This rewrites the EF6 DLL given as argument in place to run on 2.0.4: its
// reference points at 2.0.4.0 (public key kept), and its call to ParseConnectionString(string, bool, bool)
// passes the fourth argument (strict) that 2.0.4 takes, as false.
using Mono.Cecil;
using Mono.Cecil.Cil;

var target = new Version(2, 0, 4, 0);
using var module = ModuleDefinition.ReadModule(args[0], new ReaderParameters { ReadWrite = true });
var sqlite = module.AssemblyReferences.First(r => r.Name == "System.Data.SQLite");
if (sqlite.Version == target) return;
sqlite.Version = target;
foreach (var method in module.GetTypes().SelectMany(t => t.Methods).Where(m => m.HasBody))
{
    foreach (var call in method.Body.Instructions.ToList())
    {
        if (call.Operand is not MethodReference old || old.Name != "ParseConnectionString" || old.Parameters.Count != 3) continue;
        var strict = new MethodReference(old.Name, old.ReturnType, old.DeclaringType) { HasThis = old.HasThis };
        foreach (var parameter in old.Parameters) strict.Parameters.Add(new ParameterDefinition(parameter.ParameterType));
        strict.Parameters.Add(new ParameterDefinition(module.TypeSystem.Boolean));
        // the call becomes "push false", so branches aimed at it still reach the whole sequence
        method.Body.GetILProcessor().InsertAfter(call, Instruction.Create(call.OpCode, strict));
        call.OpCode = OpCodes.Ldc_I4_0;
        call.Operand = null;
    }
}
module.Write();
