/*
 * Sets a form's icon from a resource that is embedded in the assembly defining the form's runtime
 * type.
 */
using System.Drawing;
using System.Windows.Forms;

namespace rallaLin.Core.Extensions {

    public static class FormExtensions {

        public static void SetIconFromResources(this Form form, string iconName) {
            using (var stream = System.Reflection.Assembly.GetAssembly(form.GetType()).GetResourceStream(iconName)) {
                form.Icon = new Icon(stream);
            }
        }

    }

}
