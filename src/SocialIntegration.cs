using UnityEngine;

public class SocialIntegration
{
    // Placeholder: the real address of the privacy policy page is not known here.
    public const string PrivacyPolicyURL = "https://example.com/privacy-policy";

    public void PrivacyPolicy()
    {
        Application.OpenURL(PrivacyPolicyURL);
    }
}
