// Stand-in for the Unity engine's Android call surface (UnityEngine.AndroidJNIModule): AndroidJavaObject,
// AndroidJavaClass, AndroidJNI, AndroidJavaException and jvalue.
//
// There is no Java VM here. The "Java side" is plain C#: Java class "a.b.C" is the C# type whose full
// name is "a.b.C" (nested "a.b.C$D" is "a.b.C+D"), looked up among the loaded assemblies (the assembly
// "AndroidDevice" is loaded once on demand). Java methods, fields and constructors are the type's public
// members of the same name. Raw JNI handles (jobject, jclass, jmethodID, jstring) are entries of a
// process-wide handle table.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>JNI's jvalue union: one argument of a raw JNI call.</summary>
#pragma warning disable CS8981 // JNI's own lower-case name
    [StructLayout(LayoutKind.Explicit)]
    public struct jvalue
    {
        [FieldOffset(0)] public bool z;
        [FieldOffset(0)] public sbyte b;
        [FieldOffset(0)] public char c;
        [FieldOffset(0)] public short s;
        [FieldOffset(0)] public int i;
        [FieldOffset(0)] public long j;
        [FieldOffset(0)] public float f;
        [FieldOffset(0)] public double d;
        [FieldOffset(0)] public IntPtr l;
    }
#pragma warning restore CS8981

    /// <summary>An exception thrown on the Java side (or a missing class, method or field).</summary>
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
        public AndroidJavaException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>A reference to a Java object (here: a C# object of the device assembly).</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal object m_Instance;   // null for a class reference
        internal Type m_Class;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_Class = JavaBridge.FindClass(className);
            m_Instance = JavaBridge.Construct(m_Class, args ?? Array.Empty<object>());
        }

        internal AndroidJavaObject(Type cls, object instance)
        {
            m_Class = cls;
            m_Instance = instance;
        }

        public void Call(string methodName, params object[] args)
        {
            JavaBridge.Invoke(m_Class, RequireInstance(methodName), methodName, args, false);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return JavaBridge.ConvertResult<ReturnType>(
                JavaBridge.Invoke(m_Class, RequireInstance(methodName), methodName, args, false));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            JavaBridge.Invoke(m_Class, null, methodName, args, true);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return JavaBridge.ConvertResult<ReturnType>(JavaBridge.Invoke(m_Class, null, methodName, args, true));
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return JavaBridge.ConvertResult<FieldType>(JavaBridge.GetField(m_Class, RequireInstance(fieldName), fieldName, false));
        }

        public void Set<FieldType>(string fieldName, FieldType val)
        {
            JavaBridge.SetField(m_Class, RequireInstance(fieldName), fieldName, val, false);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return JavaBridge.ConvertResult<FieldType>(JavaBridge.GetField(m_Class, null, fieldName, true));
        }

        public void SetStatic<FieldType>(string fieldName, FieldType val)
        {
            JavaBridge.SetField(m_Class, null, fieldName, val, true);
        }

        /// <summary>Handle of the wrapped object (a class reference yields its class handle).</summary>
        public IntPtr GetRawObject()
        {
            // The table is keyed by the C# object, and nothing here removes that entry. So every
            // wrapper of one instance gets the same handle, and the instance stays referenced
            // after Dispose. In Unity, each AndroidJavaObject holds its own global reference, and
            // Dispose deletes it.
            return JavaBridge.Handles.ToHandle(m_Instance ?? m_Class);
        }

        /// <summary>Handle of the wrapped object's class.</summary>
        public IntPtr GetRawClass()
        {
            return JavaBridge.Handles.ToHandle(m_Class);
        }

        public void Dispose()
        {
            // Java would drop its global reference here; the C# object lives on as long as others hold it.
            m_Instance = null;
            GC.SuppressFinalize(this);
        }

        private object RequireInstance(string member)
        {
            if (m_Instance == null)
                throw new AndroidJavaException("java.lang.NullPointerException: instance member '" + member +
                                               "' used on " + (this is AndroidJavaClass ? "a class reference " : "a disposed object of ") +
                                               m_Class.FullName);
            return m_Instance;
        }

        public override string ToString()
        {
            return m_Instance != null ? m_Instance.ToString() : "class " + m_Class.FullName;
        }
    }

    /// <summary>A reference to a Java class: static members only.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(JavaBridge.FindClass(className), null) { }

        internal AndroidJavaClass(Type cls) : base(cls, null) { }
    }

    /// <summary>The raw JNI calls the app makes.</summary>
    public static class AndroidJNI
    {
        /// <summary>A new java.lang.String reference.</summary>
        public static IntPtr NewStringUTF(string bytes)
        {
            // Only these four raw calls exist in this stub. Unity's AndroidJNI also has FindClass,
            // GetStaticMethodID, ExceptionOccurred, PushLocalFrame, and the typed Call…Method and
            // Get…Field families, among others.
            return bytes == null ? IntPtr.Zero : JavaBridge.Handles.NewHandle(bytes);
        }

        /// <summary>Deletes a local reference: the handle no longer resolves.</summary>
        public static void DeleteLocalRef(IntPtr obj)
        {
            JavaBridge.Handles.Delete(obj);
        }

        /// <summary>
        /// The method of class <paramref name="clazz"/> with this name whose parameters match the JNI
        /// signature, e.g. "(Ljava/lang/String;I)V". Throws AndroidJavaException (NoSuchMethodError) if none.
        /// </summary>
        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig)
        {
            var type = JavaBridge.Handles.Resolve(clazz) as Type;
            if (type == null) throw new AndroidJavaException("java.lang.NullPointerException: GetMethodID on an invalid jclass");
            return JavaBridge.Handles.MethodHandle(type, name, sig);
        }

        /// <summary>Calls a void method, decoding each jvalue by the method's JNI parameter types.</summary>
        public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            var target = JavaBridge.Handles.Resolve(obj);
            if (target == null) throw new AndroidJavaException("java.lang.NullPointerException: CallVoidMethod on a null jobject");
            var record = JavaBridge.Handles.Resolve(methodID) as JavaBridge.MethodRecord;
            if (record == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: invalid jmethodID");
            var ps = record.Method.GetParameters();
            args = args ?? Array.Empty<jvalue>();
            if (args.Length < ps.Length)
                throw new AndroidJavaException("java.lang.IllegalArgumentException: " + record.Name + record.Signature +
                                               " needs " + ps.Length + " arguments, got " + args.Length);
            var values = new object[ps.Length];
            for (int k = 0; k < ps.Length; k++)
                values[k] = JavaBridge.DecodeJValue(args[k], record.ParamCodes[k], ps[k].ParameterType);
            JavaBridge.InvokeMethod(record.Method, record.Method.IsStatic ? null : target, values);
        }
    }

    /// <summary>Reflection dispatch behind the Android call surface.</summary>
    internal static class JavaBridge
    {
        private static readonly Dictionary<string, Type> ClassCache = new Dictionary<string, Type>();
        private static bool _deviceAssemblyTried;

        internal static Type FindClass(string className)
        {
            if (string.IsNullOrEmpty(className))
                throw new AndroidJavaException("java.lang.ClassNotFoundException: (empty class name)");
            var name = className.Replace('/', '.').Replace('$', '+');
            lock (ClassCache)
            {
                Type t;
                if (ClassCache.TryGetValue(name, out t)) return t;
                t = Search(name);
                if (t == null && !_deviceAssemblyTried)
                {
                    _deviceAssemblyTried = true;
                    try { Assembly.Load("AndroidDevice"); } catch (Exception) { /* absent: classes stay missing */ }
                    t = Search(name);
                }
                if (t == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
                ClassCache[name] = t;
                return t;
            }
        }

        private static Type Search(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                var t = asm.GetType(name, false);
                if (t != null) return t;
            }
            return null;
        }

        // ---- arguments ----

        private static object Unwrap(object arg)
        {
            var ajo = arg as AndroidJavaObject;
            if (ajo != null) return ajo.m_Instance ?? (object)ajo.m_Class;
            var arr = arg as AndroidJavaObject[];
            if (arr != null)
            {
                var res = new object[arr.Length];
                for (int k = 0; k < arr.Length; k++) res[k] = Unwrap(arr[k]);
                return res;
            }
            return arg;
        }

        // How well a value fits a parameter: -1 no, 3 exact, 2 assignable, 1 numeric widening.
        private static int Fit(object value, Type p)
        {
            if (p.IsByRef || p.IsPointer) return -1;
            if (value == null) return (!p.IsValueType || Nullable.GetUnderlyingType(p) != null) ? 2 : -1;
            var v = value.GetType();
            if (v == p) return 3;
            if (p.IsInstanceOfType(value)) return 2;
            if (value is object[] && p.IsArray && !p.GetElementType().IsValueType)
            {
                foreach (var e in (object[])value)
                    if (e != null && !p.GetElementType().IsInstanceOfType(e)) return -1;
                return 1;
            }
            return Widens(v, p) ? 1 : -1;
        }

        // Java's widening primitive conversions.
        private static bool Widens(Type from, Type to)
        {
            int rf = Rank(from), rt = Rank(to);
            if (rf < 0 || rt < 0) return false;
            if (from == typeof(char)) return to == typeof(int) || to == typeof(long) || to == typeof(float) || to == typeof(double);
            return rt > rf && to != typeof(char);
        }

        private static int Rank(Type t)
        {
            if (t == typeof(sbyte) || t == typeof(byte)) return 0;
            if (t == typeof(short) || t == typeof(char)) return 1;
            if (t == typeof(int)) return 2;
            if (t == typeof(long)) return 3;
            if (t == typeof(float)) return 4;
            if (t == typeof(double)) return 5;
            return -1;
        }

        private static object Coerce(object value, Type p)
        {
            if (value == null || p.IsInstanceOfType(value)) return value;
            if (value is object[] && p.IsArray)
            {
                var src = (object[])value;
                var dst = Array.CreateInstance(p.GetElementType(), src.Length);
                for (int k = 0; k < src.Length; k++) dst.SetValue(src[k], k);
                return dst;
            }
            return Convert.ChangeType(value, p, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static T Pick<T>(IEnumerable<T> candidates, object[] args, Func<T, ParameterInfo[]> parameters, out object[] converted)
            where T : class
        {
            T best = null;
            int bestScore = -1;
            foreach (var c in candidates)
            {
                var ps = parameters(c);
                if (ps.Length != args.Length) continue;
                int score = 0;
                for (int k = 0; k < ps.Length && score >= 0; k++)
                {
                    int f = Fit(args[k], ps[k].ParameterType);
                    score = f < 0 ? -1 : score + f;
                }
                if (score > bestScore) { best = c; bestScore = score; }
            }
            converted = null;
            if (best == null) return null;
            var bps = parameters(best);
            converted = new object[args.Length];
            for (int k = 0; k < args.Length; k++) converted[k] = Coerce(args[k], bps[k].ParameterType);
            return best;
        }

        private static string Describe(object[] args)
        {
            var parts = new string[args.Length];
            for (int k = 0; k < args.Length; k++) parts[k] = args[k] == null ? "null" : args[k].GetType().Name;
            return "(" + string.Join(", ", parts) + ")";
        }

        // ---- calls ----

        internal static object Construct(Type cls, object[] args)
        {
            var unwrapped = UnwrapAll(args);
            object[] converted;
            var ctor = Pick(cls.GetConstructors(BindingFlags.Public | BindingFlags.Instance), unwrapped, c => c.GetParameters(), out converted);
            if (ctor == null)
            {
                if (unwrapped.Length == 0 && cls.IsValueType) return Activator.CreateInstance(cls);
                // A Java class with only static members may be written as a C# static class: the object
                // then stands for the class (CallStatic/GetStatic work on it).
                if (unwrapped.Length == 0 && cls.IsAbstract && cls.IsSealed) return null;
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor " + cls.FullName + Describe(unwrapped));
            }
            try { return ctor.Invoke(converted); }
            catch (TargetInvocationException e) { throw FromJava(e); }
        }

        internal static object Invoke(Type cls, object instance, string name, object[] args, bool isStatic)
        {
            var unwrapped = UnwrapAll(args);
            var flags = BindingFlags.Public | BindingFlags.FlattenHierarchy | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var type = isStatic ? cls : instance.GetType();
            var methods = new List<MethodInfo>();
            foreach (var m in type.GetMethods(flags))
                if (m.Name == name && !m.IsGenericMethodDefinition) methods.Add(m);
            object[] converted;
            var method = Pick(methods, unwrapped, m => m.GetParameters(), out converted);
            if (method == null)
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + (isStatic ? "static " : "") + "method " +
                                               type.FullName + "." + name + Describe(unwrapped));
            return InvokeMethod(method, isStatic ? null : instance, converted);
        }

        internal static object InvokeMethod(MethodInfo method, object instance, object[] args)
        {
            try { return method.Invoke(instance, args); }
            catch (TargetInvocationException e) { throw FromJava(e); }
        }

        private static object[] UnwrapAll(object[] args)
        {
            if (args == null) return new object[] { null }; // Call("m", null): one null argument
            var res = new object[args.Length];
            for (int k = 0; k < args.Length; k++) res[k] = Unwrap(args[k]);
            return res;
        }

        private static Exception FromJava(TargetInvocationException e)
        {
            var inner = e.InnerException ?? e;
            if (inner is AndroidJavaException) return inner;
            // Unity names the Java exception class in the message. Here the C# exception type's
            // full name takes that place, for example "System.InvalidOperationException: message",
            // with the original kept as InnerException.
            return new AndroidJavaException(inner.GetType().FullName + ": " + inner.Message, inner);
        }

        internal static object GetField(Type cls, object instance, string name, bool isStatic)
        {
            var flags = BindingFlags.Public | BindingFlags.FlattenHierarchy | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var type = isStatic ? cls : instance.GetType();
            var f = type.GetField(name, flags);
            if (f != null) return f.GetValue(instance);
            // Besides a public field, a readable property of that name with no index parameters
            // also serves as a Java field here.
            var p = type.GetProperty(name, flags);
            if (p != null && p.CanRead && p.GetIndexParameters().Length == 0)
            {
                try { return p.GetValue(instance); }
                catch (TargetInvocationException e) { throw FromJava(e); }
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: no " + (isStatic ? "static " : "") + "field " + type.FullName + "." + name);
        }

        internal static void SetField(Type cls, object instance, string name, object value, bool isStatic)
        {
            var flags = BindingFlags.Public | BindingFlags.FlattenHierarchy | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var type = isStatic ? cls : instance.GetType();
            value = Unwrap(value);
            var f = type.GetField(name, flags);
            if (f != null && !f.IsInitOnly && !f.IsLiteral && Fit(value, f.FieldType) >= 0)
            {
                f.SetValue(instance, Coerce(value, f.FieldType));
                return;
            }
            var p = type.GetProperty(name, flags);
            if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0 && Fit(value, p.PropertyType) >= 0)
            {
                try { p.SetValue(instance, Coerce(value, p.PropertyType)); }
                catch (TargetInvocationException e) { throw FromJava(e); }
                return;
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: no settable " + (isStatic ? "static " : "") + "field " +
                                           type.FullName + "." + name + " of type " + (value == null ? "null" : value.GetType().Name));
        }

        // ---- results ----

        internal static T ConvertResult<T>(object result)
        {
            return (T)ConvertTo(result, typeof(T));
        }

        private static object ConvertTo(object result, Type t)
        {
            if (t == typeof(AndroidJavaObject) || t == typeof(AndroidJavaClass))
            {
                if (result == null) return null;
                var asType = result as Type;
                if (t == typeof(AndroidJavaClass))
                {
                    if (asType == null) throw new AndroidJavaException("java.lang.ClassCastException: " + result.GetType().FullName + " is not a class");
                    return new AndroidJavaClassRef(asType);
                }
                return new AndroidJavaObject(result.GetType(), result);
            }
            if (result == null)
            {
                if (t.IsValueType && Nullable.GetUnderlyingType(t) == null) return Activator.CreateInstance(t);
                return null;
            }
            if (t.IsInstanceOfType(result)) return result;
            if (t.IsArray)
            {
                var src = result as Array;
                if (src == null) throw new AndroidJavaException("java.lang.ClassCastException: " + result.GetType().FullName + " is not an array");
                var et = t.GetElementType();
                var dst = Array.CreateInstance(et, src.Length);
                for (int k = 0; k < src.Length; k++) dst.SetValue(ConvertTo(src.GetValue(k), et), k);
                return dst;
            }
            try
            {
                return Convert.ChangeType(result, t, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                throw new AndroidJavaException("java.lang.ClassCastException: " + result.GetType().FullName + " cannot be read as " + t.Name, e);
            }
        }

        // AndroidJavaClass for a class handed back by Java (no name lookup needed).
        private sealed class AndroidJavaClassRef : AndroidJavaClass
        {
            internal AndroidJavaClassRef(Type t) : base(t) { }
        }

        // ---- raw JNI ----

        internal sealed class MethodRecord
        {
            public Type Class;
            public string Name;
            public string Signature;
            public MethodInfo Method;
            public string[] ParamCodes;
        }

        /// <summary>Splits "(Ljava/lang/String;[II)V" into parameter descriptors.</summary>
        internal static string[] ParseParams(string sig)
        {
            var list = new List<string>();
            if (string.IsNullOrEmpty(sig) || sig[0] != '(') throw new AndroidJavaException("java.lang.IllegalArgumentException: bad JNI signature " + sig);
            int k = 1;
            while (k < sig.Length && sig[k] != ')')
            {
                int start = k;
                while (sig[k] == '[') k++;
                if (sig[k] == 'L') k = sig.IndexOf(';', k);
                if (k < 0) throw new AndroidJavaException("java.lang.IllegalArgumentException: bad JNI signature " + sig);
                k++;
                list.Add(sig.Substring(start, k - start));
            }
            return list.ToArray();
        }

        private static bool Matches(string code, Type p)
        {
            switch (code[0])
            {
                case 'Z': return p == typeof(bool);
                case 'B': return p == typeof(sbyte) || p == typeof(byte);
                case 'C': return p == typeof(char);
                case 'S': return p == typeof(short);
                case 'I': return p == typeof(int);
                case 'J': return p == typeof(long);
                case 'F': return p == typeof(float);
                case 'D': return p == typeof(double);
                case '[': return p.IsArray || p == typeof(object);
                case 'L':
                    if (code == "Ljava/lang/String;") return p == typeof(string) || p == typeof(object);
                    return !p.IsValueType || p == typeof(IntPtr);
                default: return false;
            }
        }

        internal static MethodRecord ResolveMethod(Type type, string name, string sig)
        {
            // Matching is looser than JNI here. The return type after ')' is ignored. Static
            // methods are found, where JNI needs GetStaticMethodID. 'B' also matches byte. '['
            // matches any array or object. An 'L' type other than String matches any reference
            // type or IntPtr. Whichever matching public method reflection lists first is taken.
            var codes = ParseParams(sig);
            foreach (var m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy))
            {
                if (m.Name != name || m.IsGenericMethodDefinition) continue;
                var ps = m.GetParameters();
                if (ps.Length != codes.Length) continue;
                bool ok = true;
                for (int k = 0; k < ps.Length && ok; k++) ok = Matches(codes[k], ps[k].ParameterType);
                if (ok) return new MethodRecord { Class = type, Name = name, Signature = sig, Method = m, ParamCodes = codes };
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + type.FullName + "." + name + sig);
        }

        internal static object DecodeJValue(jvalue v, string code, Type p)
        {
            switch (code[0])
            {
                case 'Z': return v.z;
                case 'B': return p == typeof(byte) ? (object)unchecked((byte)v.b) : v.b;
                case 'C': return v.c;
                case 'S': return v.s;
                case 'I': return v.i;
                case 'J': return v.j;
                case 'F': return v.f;
                case 'D': return v.d;
                default:
                    if (p == typeof(IntPtr)) return v.l;
                    if (v.l == IntPtr.Zero) return null;
                    var o = Handles.Resolve(v.l);
                    if (o == null)
                        throw new AndroidJavaException("java.lang.IllegalArgumentException: jvalue.l " + v.l + " is not a live reference (" + code + ")");
                    return o;
            }
        }

        /// <summary>The handle table: jobject/jclass/jstring/jmethodID values stand for entries here.</summary>
        internal static class Handles
        {
            private static readonly object Gate = new object();
            private static readonly Dictionary<long, object> ByHandle = new Dictionary<long, object>();
            private static readonly Dictionary<object, long> ByObject = new Dictionary<object, long>(ReferenceEqualityComparer.Instance);
            private static readonly Dictionary<string, long> Methods = new Dictionary<string, long>();
            private static long _next = 0x10000;

            /// <summary>A stable handle per object (like a global reference).</summary>
            public static IntPtr ToHandle(object o)
            {
                if (o == null) return IntPtr.Zero;
                lock (Gate)
                {
                    long h;
                    if (!ByObject.TryGetValue(o, out h))
                    {
                        h = (_next += 8);
                        ByObject[o] = h;
                        ByHandle[h] = o;
                    }
                    return new IntPtr(h);
                }
            }

            /// <summary>Drops a fresh handle (a deleted local reference).</summary>
            public static void Delete(IntPtr handle)
            {
                lock (Gate) ByHandle.Remove(handle.ToInt64());
            }

            /// <summary>A fresh handle (like a new local reference).</summary>
            public static IntPtr NewHandle(object o)
            {
                lock (Gate)
                {
                    long h = (_next += 8);
                    ByHandle[h] = o;
                    return new IntPtr(h);
                }
            }

            public static IntPtr MethodHandle(Type type, string name, string sig)
            {
                var key = type.AssemblyQualifiedName + "|" + name + "|" + sig;
                lock (Gate)
                {
                    long h;
                    if (Methods.TryGetValue(key, out h)) return new IntPtr(h);
                }
                var record = ResolveMethod(type, name, sig);
                lock (Gate)
                {
                    long h = (_next += 8);
                    ByHandle[h] = record;
                    Methods[key] = h;
                    return new IntPtr(h);
                }
            }

            public static object Resolve(IntPtr handle)
            {
                if (handle == IntPtr.Zero) return null;
                lock (Gate)
                {
                    object o;
                    return ByHandle.TryGetValue(handle.ToInt64(), out o) ? o : null;
                }
            }
        }
    }
}
