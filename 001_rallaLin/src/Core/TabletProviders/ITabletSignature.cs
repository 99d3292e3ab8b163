using System.Collections.Generic;
using System.Drawing;

namespace rallaLin.Core.TabletProviders
{
	/// <summary>
	/// A captured signature: raw tablet data and placement info, with the means to measure, draw
	/// and serialize it.
	/// </summary>
	public interface ITabletSignature
	{
		// Исходная информация от планшета подписи о координатах, давлении в моменты, после старта подписи
		Tablet OriginalTabletInfo { get; set; }

		// Общие сведения о подписи: 
		// Имена, даты, идентификаторы подписи 
		// Координаты подписи в точках pdf
		SignInfo SignInfo { get; set; }

		// Получить координаты минимального прямоугольника, в который вписывается подпись
		RectangleF GetSignatureBounds(Graphics gfx);

		// Получить координаты минимального прямоугольника, в который вписывается подпись с текстом
		RectangleF GetSignatureWithTextBounds(Graphics gfx);
	
		// Получить высоту текста
		float GetTextHeight(Graphics gfx, int width);

		// Нарисовать графическую подпись
        void RenderSignature(Graphics gfx, Size size, float scale = 1.0f);

		// Получить графическое изображение подписи
        Bitmap GetBitmap(SizeF size, float scale);

		// Получить бинарное данные подписи
		byte[] GetBytes();

        List<SignPenData> GetSignPenData();
    }
}
