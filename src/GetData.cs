/*
 * Downloads an XML list of items when the scene starts and builds one PopupItem UI entry per item.
 * A coroutine first waits for the WWW request. Then each child of the "data" element becomes a
 * "PopupItem" prefab parented under the "Contain" object, its fields are copied from the XML, and
 * its own Init coroutine is started.
 */
using System.Collections;
using UnityEngine;
using System.Xml;

public class GetData : MonoBehaviour
{
	public GameObject ItemPrefab;

    void Start()
    {
        StartCoroutine(getData());
    }

    IEnumerator getData()
    {
        string url = "http://data.example/api/data/game";
        using WWW www = new WWW(url);
        // Yielding the request suspends the coroutine until the download finishes, successfully or
        // not.
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            print("Error downloading: " + www.error);
        }
        else
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the downloaded document
            // are not fetched.
            doc.XmlResolver = null;
            doc.LoadXml(www.text);
            string status = doc.DocumentElement.SelectSingleNode("status").InnerText;
            string message = doc.DocumentElement.SelectSingleNode("message").InnerText;
            // Each child node must contain every field read below; a missing one returns null from
            // SelectSingleNode.
            foreach(XmlNode x in doc.DocumentElement.SelectSingleNode("data").ChildNodes) {
                var item = Instantiate(Resources.Load<GameObject>("PopupItem"));
                item.transform.SetParent(GameObject.Find("Contain").transform);
                var popupItem = item.GetComponent<PopupItem>();
                popupItem.ID = x.SelectSingleNode("id").InnerText;
                popupItem.Name = x.SelectSingleNode("name").InnerText;
                popupItem.Icon = x.SelectSingleNode("icon").InnerText;
                popupItem.Link = x.SelectSingleNode("link").InnerText;
                popupItem.Description = x.SelectSingleNode("description").InnerText;
                popupItem.Point = x.SelectSingleNode("point").InnerText;
                popupItem.Time = x.SelectSingleNode("time").InnerText;
                popupItem.Type = x.SelectSingleNode("type").InnerText;
                StartCoroutine(popupItem.Init());
            }
          
        }
    }
}
