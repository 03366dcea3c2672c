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
        public struct f { }
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public unsafe delegate bool StepCallback(int d, double e, double* p);

    /// <summary>
    /// The functions of the kinetics core (DESIGN §2).
    /// </summary>
    public static unsafe class Module1
    {
        const string Lib = "kin";

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern void km(std.f* v, int del);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern void ln(std.f* v);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern uint ll(std.f* v);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern double* lm(std.f* v, uint i);

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern void jz(Schema* s, int del);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern Status* ji(Schema* s);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern char* aax(Status* s, [MarshalAs(UnmanagedType.I1)] bool plain);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern Expression* zq(Variant* v);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern double zv(Expression* e);

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern Schema* ja();
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool jb(Schema* s, string text);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern int jc(Schema* s, int kind);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern char* jd(Schema* s, int kind, int i);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)] public static extern int je(Schema* s, string reaction);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern std.f* jf(Schema* s, Variant* v);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern void jg(Schema* s, Variant* v, StepCallback step);

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern Variant* za(Schema* s);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)] public static extern Expression* zb(Variant* v, string name);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool zc(Variant* v, string name, string text);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)] public static extern char* zd(Variant* v, string name);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)] public static extern void ze(Variant* v, string name, string data);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool zf(Variant* v, string name);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void zg(Variant* v, string name, [MarshalAs(UnmanagedType.I1)] bool constant);
    }
}
