<%@ Page Language="C#" %>
<script runat="server">
    /// <summary>
    /// The page of UID02127A: each request is read, runs one event and is rendered by UID02127AUI.
    /// </summary>
    protected override void Render(HtmlTextWriter writer)
    {
        Ixlelin.UserPanel.UID02127AUI action = new Ixlelin.UserPanel.UID02127AUI();
        action.OnInit(Context);
        action.Process();
        action.Render(writer);
    }
</script>
