/*
 * Compiles a fragment of C# statements at runtime and returns the value it computes. script pastes
 * the fragment into the body of condition.ifstatement.result and compiles it in memory with the C#
 * 4.0 compiler. It then creates an instance by reflection and invokes result. The fragment must
 * assign the local resultValue, which the template returns, and any compile error raises an
 * exception without the compiler messages.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.Reflection;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using System.Xml.Serialization;


/// <summary>
/// Summary description for runtimeCompailer
/// </summary>
public class runtimeCompailer
{
    public object script(ref string script)
    {
        // With the fragment "resultValue = 1 > 0;", result() returns a boxed true.
        string template = "\r\nnamespace condition\r\n{\r\npublic class ifstatement\r\n{\r\npublic object result()\r\n{\r\nobject resultValue;\r\nreplaceIfStatement\r\nreturn resultValue;\r\n}\r\n    }\r\n}\r\n";
        String source = template.Replace("replaceIfStatement", script);        

        // Instantiate compiler
        Dictionary<String, String> CompilerOptions = new Dictionary<String, String>() { { "CompilerVersion", "v4.0" } };
        CSharpCodeProvider cpr = new CSharpCodeProvider(CompilerOptions);
        CompilerParameters cp = new CompilerParameters() { GenerateInMemory = true, GenerateExecutable = false };

        // Compile
        CompilerResults cr = cpr.CompileAssemblyFromSource(cp, new string[] { source });

        // Error check
        if (cr.Errors.HasErrors)
            throw new Exception("Mission failed!");

        // Make it work
        object obj = cr.CompiledAssembly.CreateInstance("condition.ifstatement");
        MethodInfo mi = obj.GetType().GetMethod("result");        
        return mi.Invoke(obj, null);
    }
}
