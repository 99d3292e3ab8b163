using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace rallaLin
{
    /// <summary>
    /// Joins the component to the 1C:Enterprise host. The host initialises it through IInitDone
    /// and calls it through ILanguageExtender, whose methods are those of IComponent in
    /// declaration order, under their English names and their RussianName. There are no
    /// properties.
    /// </summary>
    [ComVisible(true)]
    public abstract class AddIn : IInitDone, ILanguageExtender
    {
        private static readonly MethodInfo[] Methods = typeof(IComponent).GetMethods().OrderBy(m => m.MetadataToken).ToArray();

        private object connection;

        public abstract string AddInName { get; }

        public virtual int Version
        {
            get { return 2000; }
        }

        /// <summary>
        /// The host's event interface, taken from the connection passed to Init; null when there
        /// is none.
        /// </summary>
        protected IAsyncEvent AsyncEvent { get; private set; }

        public void Init(object connection)
        {
            this.connection = connection;
            AsyncEvent = connection as IAsyncEvent;
        }

        public void Done()
        {
            AsyncEvent = null;
            connection = null;
        }

        public void GetInfo(ref object[] info)
        {
            info[0] = Version;
        }

        public void RegisterExtensionAs(ref string extensionName)
        {
            extensionName = AddInName;
        }

        public void GetNProps(ref int props)
        {
            props = 0;
        }

        public void FindProp(string propName, ref int propNum)
        {
            propNum = -1;
        }

        public void GetPropName(int propNum, int propAlias, ref string propName)
        {
        }

        public void GetPropVal(int propNum, ref object propVal)
        {
        }

        public void SetPropVal(int propNum, ref object propVal)
        {
        }

        public void IsPropReadable(int propNum, ref bool propRead)
        {
            propRead = false;
        }

        public void IsPropWritable(int propNum, ref bool propWrite)
        {
            propWrite = false;
        }

        public void GetNMethods(ref int pMethods)
        {
            pMethods = Methods.Length;
        }

        public void FindMethod(string methodName, ref int methodNum)
        {
            methodNum = Array.FindIndex(Methods, m =>
                string.Equals(m.Name, methodName, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(RussianName(m), methodName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Alias 0 gives the English name, alias 1 the Russian one.
        /// </summary>
        public void GetMethodName(int methodNum, int methodAlias, ref string methodName)
        {
            methodName = methodAlias == 0 ? Methods[methodNum].Name : RussianName(Methods[methodNum]);
        }

        public void GetNParams(int methodNum, ref int pParams)
        {
            pParams = Methods[methodNum].GetParameters().Length;
        }

        public void GetParamDefValue(int methodNum, int paramNum, ref object paramDefValue)
        {
        }

        public void HasRetVal(int methodNum, ref bool retValue)
        {
            retValue = Methods[methodNum].ReturnType != typeof(void);
        }

        public void CallAsProc(int methodNum, ref object[] pParams)
        {
            Call(methodNum, pParams);
        }

        public void CallAsFunc(int methodNum, ref object retValue, ref object[] pParams)
        {
            retValue = Call(methodNum, pParams);
        }

        /// <summary>
        /// The host passes numbers as double, decimal or int; each value is converted to the
        /// parameter's type.
        /// </summary>
        private object Call(int methodNum, object[] parameters)
        {
            var method = Methods[methodNum];
            var arguments = method.GetParameters()
                .Select((p, i) => Convert.ChangeType(parameters[i], p.ParameterType, CultureInfo.InvariantCulture))
                .ToArray();
            return method.Invoke(this, arguments);
        }

        private static string RussianName(MethodInfo method)
        {
            return method.GetCustomAttribute<RussianNameAttribute>()?.Value;
        }
    }
}
