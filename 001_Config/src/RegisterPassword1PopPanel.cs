/*
 * Checks the current password before a password change. The MD5 of the typed text must equal the
 * stored password, or no password may be stored at all. A match opens RegisterPassword2PopPanel
 * and retitles it; a mismatch shows message 4399. Another button opens the recovery flow.
 */
using UnityEngine;

public class RegisterPassword1PopPanel : BaseUIPopPanel
{
    private UIInput passwordInput;
    public override void Awake()
    {
        base.Awake();
        base.curPanel = UIPopPanelType.RegisterPassword1PopPanel;
        UIReference reference = base.GetComponent<UIReference>();
        if (reference != null)
        {
            reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (UnityEngine.GameObject go) => {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            };
            reference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (UnityEngine.GameObject go) => {
				// With a null or empty stored password, any input passes, including empty input.
				if (SecretInfo.ToMd5(passwordInput.value) == LocalDataManager.PlayerPassword || (LocalDataManager.PlayerPassword == null||LocalDataManager.PlayerPassword.Length == 0))
				{
					UICenter.instance.OpenPopPanel(UIPopPanelType.RegisterPassword2PopPanel);
					// ChangeTitle is skipped when no RegisterPassword2PopPanel instance has run
					// Awake yet.
					if (RegisterPassword2PopPanel.Instance != null)
					{
						RegisterPassword2PopPanel.Instance.ChangeTitle();
					}
				}
				else
				{
					PopMessageUIItem.Show(4399);
				}
            };
            reference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (UnityEngine.GameObject go) => {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            };
            passwordInput = reference.ObjectList[4].GetComponent<UIInput>();
            reference.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = (UnityEngine.GameObject go) => {
				UICenter.instance.OpenPopPanel(UIPopPanelType.ForgetPassword1PopPanel);
            };
        }
    }
    public override void Start()
    {
        base.Start();
    }
    public override void Open()
    {
        base.Open();
    }
    public override void Close()
    {
        base.Close();
    }
}
