using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The web API stand-in (stubs/ApiServer) doing the server's work for the program's own callers: sign-in by
/// phone number, the signed-in account's customers, solutions, favourites, the catalogue of its data file and
/// unpaid billing. Each test signs out again (the server and the device are shared by the tests).
/// </summary>
public class ServerTests
{
    const string Phone = "13900000001";

    static Transform Canvas { get { return GameObject.Find("PersonalCanvas").transform; } }

    static string Alert { get { return AlertGlobalTipPanel.Instance.text.text; } }

    // The personal centre's sign-in by phone: number and code typed, the login button.
    static List<string> SignIn(string phone, string code)
    {
        Shell.Do(() => SceneManager.LoadScene("Scene_Personal"));
        Func<string, Button> button = path => Canvas.Find(path).GetComponent<Button>();
        Shell.Do(() => button("HomePanel/Bttom/LoginBtn").onClick.Invoke());
        Canvas.Find("LoginPanel/Center/PhoneInput").GetComponent<InputField>().text = phone;
        Canvas.Find("LoginPanel/Center/Check/CheckInput").GetComponent<InputField>().text = code;
        return Shell.Do(() => button("LoginPanel/Center/LoginBtn").onClick.Invoke());
    }

    // Signed out on the server and in the program; back in the design scene.
    static void SignOut()
    {
        Shell.Do(() => PCController.pcController.PersonNewDeviceLogoff(AppIDType.YZAapp, (ok, data) => { }));
        ZFTools.SetCusotmerID(0);
        ZFTools.SetLoginD3UserDataJsonStr(string.Empty);
        ZFTools.SetCurSelectClientDataJsonStr(string.Empty);
        Shell.Do(() => SceneManager.LoadScene("Scene_HouseLayout"));
    }

    // A phone number and code sign in (the account made on first use, asked for its identity) and the next
    // start of the personal centre on this device signs in by itself; signed out, it does not. A missing code
    // and a licence code are refused.
    [Fact]
    public void PhoneNumberSignsInAndTheDeviceStaysSignedInUntilItSignsOut()
    {
        try
        {
            SignIn(Phone, "");
            Assert.Equal("phone number and code needed", Alert);
            Assert.Equal(0, ZFTools.GetCustomerID());
            bool? sent = null;
            Shell.Do(() => PCController.pcController.personDeviceSendVerifyCode(Phone, SendCodeType.YZAPP_DesignerLogin, AppIDType.YZAapp, (ok, data) => sent = ok && data.IsOperationSuccess));
            Assert.True(sent);
            SignIn(Phone, "1234");
            int id = ZFTools.GetCustomerID();
            Assert.NotEqual(0, id);
            Assert.False(Canvas.Find("LoginPanel").gameObject.activeSelf);
            Assert.True(Canvas.Find("CustomerIdentityPanel").gameObject.activeSelf);
            Assert.Contains(Phone, ZFTools.GetLoginD3UserDataJsonStr());

            // What a later start asks first (UIManger.Start): this device is still signed in, until it signs out.
            Func<int> again = () =>
            {
                int who = -1;
                Shell.Do(() => PCController.pcController.personNewDeviceAutoLogin((ok, data) => who = data.IsOperationSuccess ? data.Result.ID : 0));
                return who;
            };
            Assert.Equal(id, again());
            Shell.Do(() => Canvas.Find("PersonHomePanel/Center/BasicInfoPanel/Scroll View/Viewport/Content/QuitBtn").GetComponent<Button>().onClick.Invoke());
            Shell.Do(() => UIManger.Instance.OpenPanel<PersonAlertPanel>().sureBtn.onClick.Invoke());
            Assert.Equal(0, again());
            Assert.Equal("退出成功", Alert);

            var factory = UIManger.Instance.OpenPanel<UltimateLoginPanel>();
            factory.phoneInput.text = Phone;
            Shell.Do(() => { factory.Open(); factory.loginBtn.onClick.Invoke(); });
            Assert.Equal("refused", Alert);
            Assert.Equal(0, again());

            // Registration signs the new number in (a new account).
            Shell.Do(() => { factory.Close(); UIManger.Instance.OpenPanel<RegisterPanel>().Open(); });
            Canvas.Find("RegisterPanel/CenterPoint/PhoneInput").GetComponent<InputField>().text = "13900000002";
            Canvas.Find("RegisterPanel/CenterPoint/CheckImage/CheckInput").GetComponent<InputField>().text = "5678";
            Shell.Do(() => Canvas.Find("RegisterPanel/Bottom/RegisterBtn").GetComponent<Button>().onClick.Invoke());
            Shell.WaitWhile(() => again() != ZFTools.GetCustomerID());
            Assert.NotEqual(id, ZFTools.GetCustomerID());
            Assert.Equal(ZFTools.GetCustomerID(), again());
            Assert.True(Canvas.Find("CustomerIdentityPanel").gameObject.activeSelf);
        }
        finally { SignOut(); }
    }
}
