using System.Runtime.InteropServices;

namespace rallaLin
{
	/// <summary>
	/// Callers bind by slot in declaration order, so methods may only be appended. With no Guid
	/// attribute, the IID is derived from the type and assembly identity, so renaming either
	/// changes it.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IComponent
	{
		// Загрузка документа для подписания
		//pdfFileBase64 - документ pdf в формате Base64
        [RussianName("ЗагрузитьДокумент")]
        void LoadDocument(string pdfFileBase64);

		// Передача массива подписей от 1С в компоненту
		//signaturesXml - места подписей в формате XML
        [RussianName("ЗагрузитьПодписи")]
        void LoadSignatures(string signaturesXml);

		// Задание места подписи по умолчанию
		//defaultSignaturePlaceholderXml - место подписи по умолчанию в формате XML
        [RussianName("ДобавитьМестоПодписиПоУмолчанию")]
        void AddDefaultSignaturePlaceholder(string defaultSignaturePlaceholderXml);

		// Задание подписи по умолчанию
		//defaultSignatureImageBase64 - графическая подпись по умолчанию в формате
		//Base64
        [RussianName("ДобавитьПодписьПоУмолчанию")]
        void AddDefaultSignature(string defaultSignatureImageBase64);

		// Задание текстового штампа
		//stampInfoXml - информация для текстового штампа в формате XML
		//transparent - включить прозрачность фона

        [RussianName("ДобавитьТекстовыйШтамп")]
        void AddStampText(string stampInfoXml, bool transparent);

		// Задание графического штампа
		//Графический штамп внедряется в конец документа
		//stampImageBase64 - изображение штампа в формате Base64
        [RussianName("ДобавитьГрафическийШтамп")]
        void AddStampImage(string stampImageBase64);

		// Задание режима полноэкранного отображения
        [RussianName("УстановитьПолноэкранныйРежим")]
        void SetFullScreenMode(bool simpleButtonMode);

		// Задание простого режима работы кнопок
        [RussianName("УстановитьПростойРежим")]
        void SetSimpleButtonsMode(bool simpleButtonMode);

		// Задание шрифта окна планшета
		// font - шрифт планшета
        [RussianName("УстановитьШрифтПланшета")]
        void SetTabletFont(string font);

		// Задание провайдера для работы с планшетом
		// tabletProvider - имя провайдера
        [RussianName("УстановитьПровайдер")]
        void SetTabletProvider(string tabletProvider);

		// Установка калибровочного коэффициента
        [RussianName("УстановитьКалибровочныйКоэффициент")]
        void SetCalibrationFactor(int calibrationFactor);

		// Установка режима показа рамок подписи
		// showFrames - отображать рамки подписи
        [RussianName("УстановитьРежимПоказаРамокПодписей")]
        void SetShowFramesMode(bool showFrames);

		// Установка толщины линий подписи
        [RussianName("УстановитьТолщинуЛинийПодписи")]
        void SetSignatureThickness(double thickness);

		// Обработка документа в указанном режиме
		// Возвращаемое значение - результат обработки
        [RussianName("ОбработатьДокумент")]
        string ProcessDocumentSync(int mode);

		// Асинхронная обработка документа в указанном режиме
        [RussianName("ОбработатьДокументАсинхронно")]
        void ProcessDocumentAsync(int mode);

        //Выгрузить из памяти  pdf
        [RussianName("ВыгрузитьДокумент")]
        void UnloadDocument();

		// Получение версии компоненты
        [RussianName("ПолучитьВерсию")]
        string GetComponentVersion();
    }
}
