// Stand-in for ReflectionStudio.Core's DocumentBase, the base of a document that the host shell opens.
using System.Collections.Generic;
using System.Windows.Controls;

namespace ReflectionStudio.Components.UserControls
{
    public class DocumentBase : UserControl
    {
        public string Title { get; set; }

        public virtual void SetUp(Dictionary<string, object> dicParamater)
        {
        }
    }
}
