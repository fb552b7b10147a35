/*
 * Gives the Facebook loader its iOS implementation, reusing an existing IOSFacebook component or
 * adding a new one.
 */
using UnityEngine;


namespace Facebook
{
    public class IOSFacebookLoader : global::FB.CompiledFacebookLoader
    {
        protected override IFacebook fb
        {
            get
            {
                return FBComponentFactory.GetComponent<IOSFacebook>(FBComponentFactory.IfNotExist.AddNew);
            }
        }
    }
}
