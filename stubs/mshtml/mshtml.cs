// Stand-in for Internet Explorer's HTML engine (mshtml, COM, Windows only): the members that
// CreateIndex.GetResponseFromPage calls, parsing with HtmlAgilityPack. A document is "complete" as
// soon as its file is read.
using System.Collections;
using System.Collections.Generic;
using System.Text;
using HtmlAgilityPack;

namespace mshtml
{
    public interface IHTMLDocument2
    {
        string readyState { get; }
        IHTMLElementCollection all { get; }
        void write(params object[] psarray);
        void close();
    }

    public interface IHTMLElementCollection : IEnumerable
    {
        object tags(object tagName);
    }

    public interface IHTMLElement
    {
        string tagName { get; }
        string innerText { get; }
        string id { get; }
    }

    public class HTMLDocumentClass : IHTMLDocument2
    {
        private readonly StringBuilder written = new StringBuilder();
        private HtmlDocument document = new HtmlDocument();
        private string state = "complete";

        public string readyState
        {
            get { return state; }
        }

        public IHTMLElementCollection all
        {
            get { return new ElementCollection(document.DocumentNode.Descendants()); }
        }

        public void write(params object[] psarray)
        {
            state = "loading";
            foreach (object item in psarray)
            {
                written.Append(item);
            }
        }

        public void close()
        {
            document = new HtmlDocument();
            document.LoadHtml(written.ToString());
            written.Length = 0;
            state = "complete";
        }

        /// <summary>
        /// bstrOptions is ignored in this stub, and HtmlAgilityPack's Load reads bstrUrl as a local
        /// file path, unlike mshtml, which also loads documents from web URLs.
        /// </summary>
        public IHTMLDocument2 createDocumentFromUrl(string bstrUrl, string bstrOptions)
        {
            HTMLDocumentClass page = new HTMLDocumentClass();
            page.document.Load(bstrUrl);
            return page;
        }
    }

    internal class ElementCollection : IHTMLElementCollection
    {
        private readonly List<IHTMLElement> elements = new List<IHTMLElement>();

        internal ElementCollection(IEnumerable<HtmlNode> nodes)
        {
            foreach (HtmlNode node in nodes)
            {
                if (node.NodeType == HtmlNodeType.Element)
                {
                    elements.Add(new Element(node));
                }
            }
        }

        public object tags(object tagName)
        {
            List<HtmlNode> nodes = new List<HtmlNode>();
            foreach (Element element in elements)
            {
                if (string.Compare(element.Node.Name, tagName.ToString(), true) == 0)
                {
                    nodes.Add(element.Node);
                }
            }
            return new ElementCollection(nodes);
        }

        public IEnumerator GetEnumerator()
        {
            return elements.GetEnumerator();
        }
    }

    internal class Element : IHTMLElement
    {
        internal readonly HtmlNode Node;

        internal Element(HtmlNode node)
        {
            Node = node;
        }

        public string tagName
        {
            get { return Node.Name.ToUpper(); }
        }

        public string innerText
        {
            get { return HtmlEntity.DeEntitize(Node.InnerText); }
        }

        public string id
        {
            get { return Node.Id; }
        }
    }
}
