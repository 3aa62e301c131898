/*
 * Drives one editable quotation row: quantity and unit price inputs whose product is the row
 * amount, plus name, size and description fields. Every change of Amount reports the difference
 * from the last reported value through AmountCallBack, so a listener can keep a running total by
 * adding the deltas. EditorState switches all inputs and the delete button together. Deleting
 * hides the row and reports an id built from productID and priceID.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuotationButtonNode : MonoBehaviour
{
    public int index;
    public GameObject item;
    public int productID;
    public string imagePath;

    public Text orderText;
    public InputField nameInput;
    public InputField sizeInput;
    public RawImage image;
    public Text unitText;
    public InputField numberInput;
    public InputField priceInput;
    public double originPrice;
    public Text amountText;
    public InputField describInput;
    public string priceID;
    /// <summary>
    /// Last amount passed to AmountCallBack; the next delta is taken against it, so writing this
    /// field from outside changes that delta.
    /// </summary>
    public double totalCount;
    public Button deleteBtn;

    public Action<double> AmountCallBack;
    bool editorState;
    public UnityEngine.Events.UnityAction<string> EditorEnd;
    public UnityEngine.Events.UnityAction<string> deleteCallBack;
    string imageUrl;

    /// <summary>
    /// Each field setter also hides the input's background image when editing is off, so a locked
    /// row reads as plain text.
    /// </summary>
    public bool EditorState
    {
        get { return editorState; }
        set
        {
            NameState = value;
            SizeState = value;
            NumberState = value;
            PriceState = value;
            DescribState = value;
            editorState = value;
            deleteBtn.gameObject.SetActive(value);
        }
    }

    bool nameState;
    public bool NameState
    {
        get
        { return nameState; }
        private set
        {
            // A row without this input still records the state.
            if (nameInput!=null)
            {
                nameInput.GetComponent<Image>().enabled = value;
                nameInput.interactable = value;
            }
            nameState = value;
        }
    }

    bool sizeState;
    public bool SizeState
    {
        get
        { return sizeState; }
        private set
        {
            if (sizeInput != null)
            {
                sizeInput.GetComponent<Image>().enabled = value;
                sizeInput.interactable = value;
            }
            sizeState = value;
        }
    }

    bool numberState;
    public bool NumberState
    {
        get
        { return numberState; }
        private set
        {
            if (numberInput != null)
            {
                numberInput.GetComponent<Image>().enabled = value;
                numberInput.interactable = value;
            }
            numberState = value;
        }
    }

    bool priceState;
    public bool PriceState
    {
        get
        { return priceState; }
        private set
        {
            if (priceInput != null)
            {
                priceInput.GetComponent<Image>().enabled = value;
                priceInput.interactable = value;
            }
            priceState = value;
        }
    }

    bool describState;
    public bool DescribState
    {
        get
        { return describState; }
        private set
        {
            if (describInput != null)
            {
                describInput.GetComponent<Image>().enabled = value;
                describInput.interactable = value;
            }
            describState = value;
        }
    }
    /// <summary>
    /// Unparseable or empty quantity text counts as 0.
    /// </summary>
    public int NumberCount
    {
        get
        {
           
            int count;
            if (int.TryParse(numberInput.text,out count))
            {
                return count;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Unparseable or empty price text counts as 0.
    /// </summary>
    public double Price
    {
        get
        {
            double price;

            if (double.TryParse(priceInput.text,out price))
            {
                return price;
            }
            else
            {
                return 0;
            }
        }
    }
    double amount;
    public double Amount
    {
        get { return amount; }
        private set
        {
            amount = value;
            amountText.text = value.ToString("F2");
            // Delta example: with totalCount 20 and a new amount of 3 * 10 = 30, AmountCallBack
            // receives 10.
            double subCount = value - totalCount;
            totalCount = value;
            if (AmountCallBack!= null)
            {
                AmountCallBack(subCount);
            }
        }
    }

    void Awake()
    {
        deleteBtn.gameObject.SetActive(false);
        // Runs after the delete button is hidden, so the button ends up visible once Awake
        // finishes.
        EditorState = true;
        numberInput.onEndEdit.AddListener(n =>
        {
            int count;
            // An invalid quantity is reset to "0" in the field and gives an amount of 0; the price
            // field is parsed as it currently stands.
            if (!int.TryParse(n,out count))
            {
                numberInput.text = "0";
                count = 0;
            }
            Amount = count * double.Parse(priceInput.text);
        });
        priceInput.onEndEdit.AddListener(n =>
        {
            double price;
            // An invalid price is reset to "0" in the field and gives an amount of 0; the quantity
            // field is parsed with int.Parse as it stands.
            if (!double.TryParse(n,out price))
            {
                priceInput.text = "0";
               
                price = 0;
            }
            Amount = price * int.Parse(numberInput.text);
        });
        deleteBtn.onClick.AddListener(()=> {

          
            // Hiding the row calls OnDisable at once, which zeroes the amount and reports the
            // negative of its last value before deleteCallBack runs.
            this.gameObject.SetActive(false);
            if (deleteCallBack != null)
            {
                // productID 7 with priceID "a" gives the id "7_a".
                string id = string.Format("{0}_{1}", productID, priceID);
                deleteCallBack(id);
            }
        });
    }

    void CallBack(Texture2D texutre,string path,bool state)
    {
    }

    void OnDisable()
    {
        // Zeroing sends minus totalCount through AmountCallBack, for example -30 for a row worth
        // 30, so a disabled row drops out of the running total.
        Amount = 0;
        totalCount = 0;
        deleteBtn.gameObject.SetActive(false);
    }
}
