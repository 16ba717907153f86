// Stand-in for the framework's renderer (Ixlelin.Framework.UI.Window): one plain HTML page whose form
// posts back to the page. Buttons post their event in their form action's query string.
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    public class Window
    {
        private List<WebPanels> _Panels = new List<WebPanels>();
        private List<XForm> _Forms = new List<XForm>();
        private List<WebCellsPanel> _Lists = new List<WebCellsPanel>();
        private WebLookup _Lookup;
        private WebBTNS _Buttons = new WebBTNS();
        private HtmlTextWriter _Writer;

        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; }
        public string LOGON_LANG { get; set; }
        public string DbName { get; set; }
        public string VIEW_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
        public XStatus WindowsStatus { get; set; }
        public string UID_CODE { get; set; }
        public string Template { get; set; }
        public List<LogisticException> Exceptions { get; set; }

        public void AddPanels(WebPanels panels) { _Panels.Add(panels); }

        public void AddLookUp(WebLookup lookup) { _Lookup = lookup; }

        public void AddWebForm(XForm form) { _Forms.Add(form); }

        public void AddWxfPanel(WebCellsPanel list) { _Lists.Add(list); }

        public void AddToolBar(WebBTNS buttons) { _Buttons.AddRange(buttons); }

        /// <summary>
        /// Loads the posted values into the fields, the lookup and its chooser; a box that is not
        /// posted is not ticked.
        /// </summary>
        public void OnInit(HttpContext context)
        {
            IEnumerable<AComponent> components = _Forms.SelectMany(f => f.Objects.Concat(f.AuthObjects));
            if (_Lookup != null) components = components.Concat(new AComponent[] { _Lookup, _Lookup.XWebOption });
            foreach (AComponent component in components)
            {
                string value = ZZGeneral.Posted(context, component.Name);
                if (value != null || component is WebCheckBox) component.Text = value ?? "";
            }
        }

        private void Write(string format, params object[] values)
        {
            _Writer.Write(format, values.Select(v => HttpUtility.HtmlAttributeEncode(System.Convert.ToString(v))).ToArray());
        }

        private void Hidden(string name, string value)
        {
            Write("<input type=\"hidden\" name=\"{0}\" value=\"{1}\">", name, value);
        }

        private void Button(string caption, string events, string status, string options = "")
        {
            Write("<button type=\"submit\" formaction=\"{0}\">{1}</button>", "?ZZEventArgs=" + HttpUtility.UrlEncode(events)
                + "&ZZEventStatus=" + HttpUtility.UrlEncode(status) + "&ZZEventOpts=" + HttpUtility.UrlEncode(options), caption);
        }

        private void Field(AComponent component)
        {
            bool editable = !string.IsNullOrEmpty(VIEW_STATUS_CODE) && (component.STATUS_CODE ?? "").Split(',').Contains(VIEW_STATUS_CODE);
            if (component.STATUS_CODE == "HIDDEN")
            {
                Hidden(component.Name, component.Text);
                return;
            }
            Write("<tr><td>{0}</td><td>", component.Caption);
            if (component is WebCheckBox)
            {
                bool ticked = component.Text == "True";
                Write("<input type=\"checkbox\" name=\"{0}\" value=\"True\"" + (ticked ? " checked" : "") + (editable ? ">" : " disabled>"), component.Name);
                if (ticked && !editable) Hidden(component.Name, "True");
            }
            else
                Write("<input name=\"{0}\" value=\"{1}\"" + (editable ? " maxlength=\"{2}\">" : " readonly>"), component.Name, component.Text,
                    component.Length > 0 ? component.Length : 524288);
            _Writer.Write("</td></tr>");
        }

        public void Render(HtmlTextWriter writer)
        {
            _Writer = writer;
            Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{0}</title><style>.current{{background:#ffd}}</style></head><body><form method=\"post\">", UID_CODE);
            foreach (KeyValuePair<string, string> status in WindowsStatus.Where(s => !s.Key.StartsWith("ZZEvent") && s.Key != "IsPostBack"))
                Hidden(status.Key, status.Value);
            Hidden("IsPostBack", "1");
            _Writer.Write("<div class=\"tabs\">");
            foreach (string panel in _Panels.SelectMany(p => p.Names)) Button(panel, "RETRIEVE;ACTIVETAB", "VIEW");
            _Writer.Write("</div><div class=\"toolbar\">");
            foreach (string[] button in _Buttons) Button(button[0], button[1], button[2]);
            _Writer.Write("</div>");
            if (_Lookup != null)
            {
                WebOption option = _Lookup.XWebOption;
                Write("<div class=\"lookup\"><input name=\"{0}\" value=\"{1}\">", _Lookup.Name, _Lookup.Text);
                if (option.STATUS_CODE == "HIDDEN")
                    Hidden(option.Name, option.Text != "" || option.Choices.Count == 0 ? option.Text : option.Choices[0].Key);
                else
                {
                    Write("<select name=\"{0}\">", option.Name);
                    foreach (KeyValuePair<string, string> choice in option.Choices)
                        Write("<option value=\"{0}\"" + (choice.Key == option.Text ? " selected" : "") + ">{1}</option>", choice.Key, choice.Value);
                    _Writer.Write("</select>");
                }
                Button("Lookup", "RETRIEVE;LOOKUP", "VIEW");
                _Writer.Write("</div>");
            }
            _Writer.Write("<table class=\"form\">");
            foreach (XForm form in _Forms)
                foreach (AComponent component in form.Objects.OrderBy(c => c.Index).Concat(form.AuthObjects)) Field(component);
            _Writer.Write("</table>");
            foreach (WebCellsPanel list in _Lists)
            {
                Write("<table class=\"list\"><tr><th></th>");
                foreach (string column in list.Wxf.Columns) Write("<th>{0}</th>", column);
                _Writer.Write("</tr>");
                for (int i = list.First; i < list.Wxf.Rows.Count && (list.PageSize <= 0 || i < list.First + list.PageSize); i++)
                {
                    _Writer.Write(list.Wxf.Keys[i] == list.Pointer_Value ? "<tr class=\"current\"><td>" : "<tr><td>");
                    Button("Open", "RETRIEVE;PICKUP", "VIEW", list.Wxf.Keys[i]);
                    _Writer.Write("</td>");
                    foreach (string column in list.Wxf.Columns) Write("<td>{0}</td>", list.Wxf.Rows[i][column]);
                    _Writer.Write("</tr>");
                }
                _Writer.Write("</table>");
            }
            _Writer.Write("<ul class=\"exceptions\">");
            foreach (LogisticException exception in Exceptions ?? new List<LogisticException>())
                Write("<li>{0}: {1} {2}</li>", exception.Name, exception.Logistic, exception.Refx);
            _Writer.Write("</ul></form></body></html>");
        }
    }
}
