/*
 * Carries post text plus callbacks; the failure callback takes a string.
 */
using System;

public class FacebookPostData
{
    public FacebookPostData()
    {
    }
    
    public String Message { get; set; }
    
    public Action OnSuccess { get; set; }
    
    public Action<String> OnFailed { get; set; }
}
