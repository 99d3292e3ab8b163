using System.Runtime.InteropServices;

namespace rallaLin
{
	//Expander interface
	//Интерфейс расширителя
	[Guid("AB634003-F13D-11d0-A459-004095E1DAEA")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ILanguageExtender
	{
		//Возвращает имя, под которым компонента регистрируется как
		//расширение языка
		void RegisterExtensionAs([MarshalAs(UnmanagedType.BStr)] ref string extensionName);

		//Возвращает количество свойств компоненты
		void GetNProps(ref int props);

		//Возвращает номер свойства по его имени
		void FindProp([MarshalAs(UnmanagedType.BStr)] string propName, ref int propNum);

		//Возвращает имя свойства по его номеру

		void GetPropName(int propNum, int propAlias, [MarshalAs(UnmanagedType.BStr)] ref string propName);

		//Получает значение свойства

		void GetPropVal(int propNum, [MarshalAs(UnmanagedType.Struct)] ref object propVal);

		//Устанавливает значение свойства

		void SetPropVal(int propNum, [MarshalAs(UnmanagedType.Struct)] ref object propVal);

		//Проверяет, доступно ли свойство для чтения

		void IsPropReadable(int propNum, ref bool propRead);

		//Проверяет, доступно ли свойство для записи

		void IsPropWritable(int propNum, ref bool propWrite);

		//Возвращает количество методов компоненты

		void GetNMethods(ref int pMethods);

		//Возвращает номер метода по его имени

		void FindMethod([MarshalAs(UnmanagedType.BStr)] string methodName, ref int methodNum);

		//Возвращает имя метода по его номеру

		void GetMethodName(int methodNum, int methodAlias, [MarshalAs(UnmanagedType.BStr)] ref string methodName);

		//Возвращает количество параметров метода

		void GetNParams(int methodNum, ref int pParams);

		//Возвращает значение параметра метода по умолчанию

		void GetParamDefValue(int methodNum, int paramNum, [MarshalAs(UnmanagedType.Struct)] ref object paramDefValue);

		//Проверяет, возвращает ли метод значение

		void HasRetVal(int methodNum, ref bool retValue);

		//Вызывает метод как процедуру (процедура не возвращает значения)
		//<Метод> – числовая величина, идентификатор метода.
		//<Параметры> - массив параметров процедуры.

		void CallAsProc(int methodNum, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref object[] pParams);

		//Вызывает метод как функцию (метод возвращает значение)
		//<Метод> – числовая величина, идентификатор метода.
		//<Возвращаемое значение> - результат метода.
		//<Параметры> - массив параметров метода.

		void CallAsFunc(int methodNum, [MarshalAs(UnmanagedType.Struct)] ref object retValue, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref object[] pParams);
	}
}
