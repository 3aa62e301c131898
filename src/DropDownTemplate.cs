using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Suggestion list under a search field: AddOptions shows one button per name (copies of the
/// template item under content) and a click hands the name to the callback.
/// </summary>
public class DropDownTemplate : MonoBehaviour
{
    public Transform content;
    public GameObject template;

    readonly List<GameObject> items = new List<GameObject>();

    public void AddOptions(List<string> names, Action<string> callBack)
    {
        template.SetActive(false);
        for (int i = items.Count; i < names.Count; i++)
        {
            GameObject go = Instantiate(template, content);
            go.transform.localScale = Vector3.one;
            items.Add(go);
        }
        for (int i = 0; i < items.Count; i++)
        {
            Button btn = items[i].GetComponent<Button>();
            btn.onClick.RemoveAllListeners();
            items[i].SetActive(i < names.Count);
            if (i >= names.Count) continue;
            string name = names[i];
            items[i].GetComponentInChildren<Text>().text = name;
            btn.onClick.AddListener(() => callBack(name));
        }
        gameObject.SetActive(names.Count > 0);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
