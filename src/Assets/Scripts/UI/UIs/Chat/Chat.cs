/*
 * Runs the chat panel. A separate OpenChat input toggles the panel. Submitted text is sent through
 * GameManager.RPC_Chat. Each line received through OnChat is added as a child element.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;
using UnityEngine.UI;
using WebSocketSharp;
using UnityEngine.EventSystems;

public class Chat : UIElement
{
    public static System.Action<string> OnChat;
    public GameObject chat;

    public RectTransform chatRect;

    public TMP_InputField inputField;
    InputMaster input;

    private void Start()
    {
        // A separate InputMaster instance is created here and disposed in OnDisable.
        input = new InputMaster();
        input.Enable();
        input.UI.OpenChat.started += (c) => Toggle();
        OnChat += OnChatRecieve;

        inputField.onSubmit.AddListener(Submit);
    }

    public override void Open()
    {
        // Other UI elements are closed before this one opens.
        CloseAllUIElements();
        base.Open();

        // The bottom offset is raised from 5 to 35 so the message list sits above the input field.
        chatRect.offsetMin = new Vector2(5f, 35f);

        // The input field is selected a frame later than Open.
        this.DOAfterOneFrame(() => {
            inputField.Select();
        });
    }
    public override void Close()
    {
        chatRect.offsetMin = new Vector2(5f, 5f);

        base.Close();
        this.DOAfterOneFrame(() => {
            // Clearing the selected object stops the input field from holding keyboard focus.
            EventSystem.current.SetSelectedGameObject(null);
        });
    }

    private void OnDisable()
    {
        input.Dispose();
        OnChat -= OnChatRecieve;
    }

    void OnChatRecieve(string text)
    {
        GameObject g = Instantiate(chat, chatRect);
        g.GetComponent<TextMeshProUGUI>().text = text;

        var group = g.GetComponent<CanvasGroup>();

        System.Action a = () =>
        {
            group.ignoreParentGroups = false;
            group.alpha = 1;
        };

        // Three seconds after arrival, a line that came in while chat is closed goes through Group
        // with 0.15 and the reset action. Otherwise its CanvasGroup is reset straight away to
        // alpha 1 and to following parent groups.
        this.DOAfter(() => {
            if (!IsOpen)
                group.Group(false, 0.15f, a);
            else
                a();
        }, 3f);
    }

    public void Submit(string str)
    {
        // Empty or null input sends nothing and leaves the field as it is.
        if (str.IsNullOrEmpty())
            return;

        GameManager.Instance.RPC_Chat(LoadingManager.PLAYER_NAME + ": " + str);
        inputField.text = "";
    }
}
