/*
 * Declares the P/Invoke surface of the native kinetics core. Empty structs stand for its objects
 * and are only passed as pointers. Every function is imported from the library named by Lib with
 * the Cdecl convention. A caller creates a schema with SchemaNew, gives it text with
 * SchemaSetText, reads names and results, and hands the pointer back to SchemaDestroy, as
 * Schema.CheckSyntax does inside try/finally. SchemaCalculate returns a std.vector pointer that is
 * read through the Vector functions, and SchemaOptimize reports its progress through StepCallback.
 */
using System.Runtime.InteropServices;

namespace KIN
{
    // Native types of the kinetics core (libkin.so); handled only through pointers.
    public struct Schema { }
    public struct Variant { }
    public struct Expression { }
    public struct Status { }
    namespace std
    {
        /// <summary>std::vector&lt;double&gt;</summary>
        public struct vector { }
    }

    /// <summary>
    /// Cdecl matches the imports, and the bool result is marshalled as one byte. The core calls
    /// this from native code, so the delegate must stay reachable until SchemaOptimize returns;
    /// that is why GUI.Schema keeps it in a static field.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public unsafe delegate bool StepCallback(int d, double e, double* p);

    /// <summary>
    /// The functions of the kinetics core.
    /// </summary>
    public static unsafe class Core
    {
        /// <summary>
        /// The name has no prefix or extension; the runtime adds the platform's ones when it
        /// searches for the library.
        /// </summary>
        const string Lib = "kin";

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern void VectorDestroy(std.vector* v, int del);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern void VectorClear(std.vector* v);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern uint VectorSize(std.vector* v);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern double* VectorAt(std.vector* v, uint i);

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern void SchemaDestroy(Schema* s, int del);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern Status* SchemaGetStatus(Schema* s);
        /// <summary>
        /// Returns UTF-16 text, which callers turn into a string with new string(char*); that reads
        /// up to the first null character. plain is passed as a one-byte bool.
        /// </summary>
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern char* StatusGetText(Status* s, [MarshalAs(UnmanagedType.I1)] bool plain);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern Expression* VariantGetTime(Variant* v);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern double ExpressionGetValue(Expression* e);

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern Schema* SchemaNew();
        /// <summary>
        /// CharSet.Unicode passes string arguments as null-terminated UTF-16, the same width as the
        /// char* results.
        /// </summary>
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool SchemaSetText(Schema* s, string text);
        /// <summary>
        /// kind is 0 for reactants and 1 for reactions, as GUI.Schema.GetNames uses it.
        /// SchemaGetName takes indices from 0 to SchemaCount minus 1.
        /// </summary>
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern int SchemaCount(Schema* s, int kind);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern char* SchemaGetName(Schema* s, int kind, int i);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)] public static extern int SchemaGetOrder(Schema* s, string reaction);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern std.vector* SchemaCalculate(Schema* s, Variant* v);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern void SchemaOptimize(Schema* s, Variant* v, StepCallback step);

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern Variant* VariantNew(Schema* s);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)] public static extern Expression* VariantGetValue(Variant* v, string name);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool VariantSetValue(Variant* v, string name, string text);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)] public static extern char* VariantGetData(Variant* v, string name);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)] public static extern void VariantSetData(Variant* v, string name, string data);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool VariantGetConstant(Variant* v, string name);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void VariantSetConstant(Variant* v, string name, [MarshalAs(UnmanagedType.I1)] bool constant);
    }
}
