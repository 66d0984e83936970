// STAND-IN: the document model of the stand-in browser engine (see WebBrowser.cs).
//
// HtmlAgilityPack parses the page; these classes show it through Mono.WebBrowser's DOM
// interfaces as Internet Explorer shows a page to .NET code: GetAttribute("checked"/"selected")
// gives "True" or "False" (an unmarked single select's first option counts as selected), a
// select's "value" is its selected option's, "href" is absolute, a missing attribute is "",
// InnerHtml/OuterHtml write tag names in upper case and simple attribute values unquoted,
// InnerText decodes entities, Body and the collections are never null, and Equals/GetHashCode
// compare the underlying nodes. What Mono's WebBrowser, HtmlDocument and HtmlElement do not call
// throws NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    public class Node : INode
    {
        internal readonly HtmlNode node;
        internal Document owner;

        internal Node(HtmlNode node, Document owner)
        {
            this.node = node;
            this.owner = owner;
        }

        internal static Node Wrap(HtmlNode node, Document owner)
        {
            if (node == null)
                return null;
            if (node.NodeType == HtmlNodeType.Element)
                return new Element(node, owner);
            return new Node(node, owner);
        }

        public override bool Equals(object obj)
        {
            Node other = obj as Node;
            return other != null && ReferenceEquals(other.node, node);
        }

        public override int GetHashCode()
        {
            return node.GetHashCode();
        }

        public INodeList ChildNodes
        {
            get { return new ElementCollection(node.ChildNodes.Select(n => (INode)Wrap(n, owner))); }
        }

        public INode FirstChild { get { return Wrap(node.FirstChild, owner); } }
        public INode LastChild { get { return Wrap(node.LastChild, owner); } }
        public INode Next { get { return Wrap(node.NextSibling, owner); } }
        public INode Previous { get { return Wrap(node.PreviousSibling, owner); } }
        public INode Parent { get { return Wrap(node.ParentNode, owner); } }
        public IDocument Owner { get { return owner; } }
        public string LocalName { get { return node.Name; } }

        public NodeType Type
        {
            get
            {
                switch (node.NodeType)
                {
                    case HtmlNodeType.Document: return NodeType.Document;
                    case HtmlNodeType.Comment: return NodeType.Comment;
                    case HtmlNodeType.Text: return NodeType.Text;
                    default: return NodeType.Element;
                }
            }
        }

        public string Value
        {
            get { return node.NodeType == HtmlNodeType.Text ? HtmlEntity.DeEntitize(node.InnerHtml) : null; }
            // In this stub, setting a text node's value always throws, whereas a browser DOM
            // replaces the text.
            set { throw new NotSupportedException(); }
        }

        public IntPtr AccessibleObject { get { throw new NotSupportedException(); } }
        public IAttributeCollection Attributes { get { throw new NotSupportedException(); } }
        /// <summary>
        /// In this stub the tree is read-only: appending, inserting, removing or replacing children
        /// throws, while a browser engine's DOM changes the live page.
        /// </summary>
        public INode AppendChild(INode child) { throw new NotSupportedException(); }
        public INode InsertBefore(INode newChild, INode refChild) { throw new NotSupportedException(); }
        public INode RemoveChild(INode child) { throw new NotSupportedException(); }
        public INode ReplaceChild(INode newChild, INode oldChild) { throw new NotSupportedException(); }
        /// <summary>
        /// In this stub, handlers cannot be attached and FireEvent throws, unlike a browser engine,
        /// which dispatches DOM events to attached handlers.
        /// </summary>
        public void AttachEventHandler(string eventName, Delegate handler) { throw new NotSupportedException(); }
        public void AttachEventHandler(string eventName, EventHandler handler) { throw new NotSupportedException(); }
        public void DetachEventHandler(string eventName, Delegate handler) { throw new NotSupportedException(); }
        public void DetachEventHandler(string eventName, EventHandler handler) { throw new NotSupportedException(); }
        public void FireEvent(string eventName) { throw new NotSupportedException(); }

        // No script runs and nothing is clicked, so these are never raised.
#pragma warning disable 0067
        public event NodeEventHandler Click;
        public event NodeEventHandler DoubleClick;
        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseOver;
        public event NodeEventHandler MouseUp;
        public event NodeEventHandler OnBlur;
        public event NodeEventHandler OnFocus;
#pragma warning restore 0067
    }

    public class Element : Node, IElement
    {
        private static readonly string[] BooleanAttributes = { "checked", "selected", "disabled", "readonly", "multiple" };
        private static readonly string[] UrlAttributes = { "href", "src", "action" };
        private static readonly Regex SimpleValue = new Regex(@"^[A-Za-z0-9_.:/\-]+$");

        internal Element(HtmlNode node, Document owner)
            : base(node, owner)
        {
        }

        public string TagName
        {
            // Body can fall back to wrapping the document node itself, and this stub still reports
            // BODY for it, so callers see the tag a browser gives its body element.
            get { return node.NodeType == HtmlNodeType.Element ? node.Name.ToUpperInvariant() : "BODY"; }
        }

        public string GetAttribute(string name)
        {
            name = name.ToLowerInvariant();
            if (BooleanAttributes.Contains(name))
                return IsSet(name) ? "True" : "False";
            if (name == "value" && node.Name == "select")
            {
                HtmlNode option = Options(node).FirstOrDefault(o => new Element(o, owner).IsSet("selected"));
                return option == null ? "" : new Element(option, owner).GetAttribute("value");
            }
            HtmlAttribute attribute = node.Attributes[name];
            if (attribute == null)
                return name == "value" && node.Name == "option" ? InnerText : "";
            string value = HtmlEntity.DeEntitize(attribute.Value);
            Uri absolute;
            if (UrlAttributes.Contains(name) && Uri.TryCreate(new Uri(owner.Url), value, out absolute))
                return absolute.AbsoluteUri;
            return value;
        }

        /// <summary>
        /// A boolean attribute is set when it is written. An option of a single select that marks
        /// no option is selected when it is the first one.
        /// </summary>
        private bool IsSet(string name)
        {
            if (node.Attributes[name] != null)
                return true;
            if (name != "selected" || node.Name != "option")
                return false;
            HtmlNode select = node.Ancestors("select").FirstOrDefault();
            if (select == null || select.Attributes["multiple"] != null)
                return false;
            List<HtmlNode> options = Options(select).ToList();
            return !options.Any(o => o.Attributes["selected"] != null) && options.Count > 0 && options[0] == node;
        }

        private static IEnumerable<HtmlNode> Options(HtmlNode select)
        {
            return select.Descendants("option");
        }

        public bool HasAttribute(string name)
        {
            return node.Attributes[name.ToLowerInvariant()] != null;
        }

        public void SetAttribute(string name, string value)
        {
            node.SetAttributeValue(name.ToLowerInvariant(), value);
        }

        public IElementCollection GetElementsByTagName(string id)
        {
            return ElementCollection.ByTagName(node, id, owner);
        }

        public IElementCollection Children
        {
            get { return new ElementCollection(node.ChildNodes.Where(n => n.NodeType == HtmlNodeType.Element).Select(n => (INode)new Element(n, owner))); }
        }

        public IElementCollection All
        {
            get { return GetElementsByTagName("*"); }
        }

        public string InnerHTML
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (HtmlNode child in node.ChildNodes)
                    Write(child, sb);
                return sb.ToString();
            }
            set { throw new NotSupportedException(); }
        }

        public string OuterHTML
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                Write(node, sb);
                return sb.ToString();
            }
            set { throw new NotSupportedException(); }
        }

        public string InnerText
        {
            get { return HtmlEntity.DeEntitize(node.InnerText); }
            set { throw new NotSupportedException(); }
        }

        public string OuterText
        {
            get { return InnerText; }
            set { throw new NotSupportedException(); }
        }

        public bool Disabled
        {
            get { return IsSet("disabled"); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Writes markup as Internet Explorer gives it back: upper-case tag names, and attribute
        /// values unquoted when they hold only simple characters.
        /// </summary>
        private static void Write(HtmlNode n, StringBuilder sb)
        {
            switch (n.NodeType)
            {
                case HtmlNodeType.Text:
                    sb.Append(n.InnerHtml);
                    return;
                case HtmlNodeType.Comment:
                    sb.Append(n.OuterHtml);
                    return;
                case HtmlNodeType.Document:
                    foreach (HtmlNode child in n.ChildNodes)
                        Write(child, sb);
                    return;
            }
            string tag = n.Name.ToUpperInvariant();
            sb.Append('<').Append(tag);
            foreach (HtmlAttribute attribute in n.Attributes)
            {
                sb.Append(' ').Append(attribute.Name);
                if (SimpleValue.IsMatch(attribute.Value))
                    sb.Append('=').Append(attribute.Value);
                else
                    sb.Append("=\"").Append(attribute.Value).Append('"');
            }
            sb.Append('>');
            if (HtmlNode.IsEmptyElement(n.Name))
                return;
            foreach (HtmlNode child in n.ChildNodes)
                Write(child, sb);
            sb.Append("</").Append(tag).Append('>');
        }

        public IElement AppendChild(IElement child) { throw new NotSupportedException(); }
        public void Blur() { throw new NotSupportedException(); }
        public void Focus() { throw new NotSupportedException(); }
        public void ScrollIntoView(bool alignWithTop) { throw new NotSupportedException(); }
        /// <summary>
        /// In this stub every layout size, offset and scroll value throws, because no page is
        /// rendered, while a rendering engine computes these from its layout.
        /// </summary>
        public int ClientHeight { get { throw new NotSupportedException(); } }
        public int ClientWidth { get { throw new NotSupportedException(); } }
        public Stream ContentStream { get { throw new NotSupportedException(); } }
        public int OffsetHeight { get { throw new NotSupportedException(); } }
        public int OffsetLeft { get { throw new NotSupportedException(); } }
        public IElement OffsetParent { get { throw new NotSupportedException(); } }
        public int OffsetTop { get { throw new NotSupportedException(); } }
        public int OffsetWidth { get { throw new NotSupportedException(); } }
        public int ScrollHeight { get { throw new NotSupportedException(); } }
        public int ScrollLeft { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public int ScrollTop { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public int ScrollWidth { get { throw new NotSupportedException(); } }
        public string Style { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public int TabIndex { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
    }

    public class Document : Node, IDocument
    {
        private readonly string url;
        private readonly CookieContainer cookies;

        internal Document(string html, string url, CookieContainer cookies)
            : base(Parse(html), null)
        {
            this.owner = this;
            this.url = url;
            this.cookies = cookies;
        }

        private static HtmlNode Parse(string html)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);
            return doc.DocumentNode;
        }

        private Element Find(string tag)
        {
            HtmlNode found = node.Descendants(tag).FirstOrDefault();
            return found == null ? null : new Element(found, this);
        }

        public string Url
        {
            get { return url; }
        }

        public IElement Body
        {
            // This stub falls back to the html element and then to the document node when there is
            // no body element, so Body is never null.
            get { return Find("body") ?? Find("html") ?? new Element(node, this); }
        }

        public IElement DocumentElement
        {
            get { return Find("html") ?? new Element(node, this); }
        }

        public string Title
        {
            get
            {
                Element title = Find("title");
                return title == null ? "" : title.InnerText.Trim();
            }
            set { throw new NotSupportedException(); }
        }

        public IElement GetElementById(string id)
        {
            HtmlNode found = node.Descendants().FirstOrDefault(n => n.NodeType == HtmlNodeType.Element && n.GetAttributeValue("id", null) == id);
            return found == null ? null : new Element(found, this);
        }

        public IElementCollection GetElementsByTagName(string id)
        {
            return ElementCollection.ByTagName(node, id, this);
        }

        public IElementCollection Forms { get { return GetElementsByTagName("form"); } }
        public IElementCollection Images { get { return GetElementsByTagName("img"); } }
        public IElementCollection Anchors { get { return GetElementsByTagName("a"); } }
        /// <summary>
        /// In this stub, Links and Anchors both give every a element. In the HTML DOM, links are
        /// the a and area elements that have an href, and anchors are the a elements that have a
        /// name.
        /// </summary>
        public IElementCollection Links { get { return GetElementsByTagName("a"); } }

        public string Cookie
        {
            get
            {
                Uri uri;
                return Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.Scheme.StartsWith("http") ? cookies.GetCookieHeader(uri) : "";
            }
            set { throw new NotSupportedException(); }
        }

        public string Domain
        {
            get
            {
                Uri uri;
                return Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.Host : "";
            }
        }

        public string Charset
        {
            // This stub always reports utf-8, whatever the page declares, while a browser reports
            // the encoding of the loaded document.
            get { return "utf-8"; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// This stub never builds a doctype, whereas a browser exposes one for a page that declares
        /// it.
        /// </summary>
        public IDocumentType DocType { get { return null; } }

        /// <summary>
        /// This stub has no script engine, so it throws instead of running the script and returning
        /// its result as a browser engine does.
        /// </summary>
        public string InvokeScript(string script) { throw new NotSupportedException("no script engine"); }
        public IAttribute CreateAttribute(string name) { throw new NotSupportedException(); }
        public IElement CreateElement(string tagName) { throw new NotSupportedException(); }
        public IElement GetElement(int x, int y) { throw new NotSupportedException(); }
        public void Write(string text) { throw new NotSupportedException(); }
        public IElement Active { get { throw new NotSupportedException(); } }
        public string ActiveLinkColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IElementCollection Applets { get { throw new NotSupportedException(); } }
        public string BackColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public string Background { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public string ForeColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IDOMImplementation Implementation { get { throw new NotSupportedException(); } }
        public string LinkColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IStylesheetList Stylesheets { get { throw new NotSupportedException(); } }
        public string VisitedLinkColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IWindow Window { get { throw new NotSupportedException(); } }

#pragma warning disable 0067
        public event EventHandler LoadStopped;
#pragma warning restore 0067
    }

    /// <summary>A read-only list of nodes, in document order.</summary>
    public class ElementCollection : IElementCollection
    {
        private readonly List<INode> items;

        internal ElementCollection(IEnumerable<INode> items)
        {
            this.items = items.ToList();
        }

        internal static ElementCollection ByTagName(HtmlNode root, string tag, Document owner)
        {
            tag = tag.ToLowerInvariant();
            return new ElementCollection(root.Descendants()
                .Where(n => n.NodeType == HtmlNodeType.Element && (tag == "*" || n.Name == tag))
                .Select(n => (INode)new Element(n, owner)));
        }

        public IElement this[int index]
        {
            get { return (IElement)items[index]; }
            set { throw new NotSupportedException(); }
        }

        INode INodeList.this[int index]
        {
            get { return items[index]; }
            set { throw new NotSupportedException(); }
        }

        object IList.this[int index]
        {
            get { return items[index]; }
            set { throw new NotSupportedException(); }
        }

        public int Count { get { return items.Count; } }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public bool Contains(object value) { return items.Contains(value as INode); }
        public int IndexOf(object value) { return items.IndexOf(value as INode); }
        public void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public bool IsReadOnly { get { return true; } }
        public bool IsFixedSize { get { return true; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }
        public int Add(object value) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }
        public void Insert(int index, object value) { throw new NotSupportedException(); }
        public void Remove(object value) { throw new NotSupportedException(); }
        public void RemoveAt(int index) { throw new NotSupportedException(); }
    }
}
