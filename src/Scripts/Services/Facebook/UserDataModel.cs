/*
 * Cloud user data backed by a persistent store named "UserData", loaded as soon as the model is
 * constructed.
 */
using Branono.Services;
using Boomlagoon.JSON;
using UnityEngine;

public class UserDataModel : CloudUserData
{
    public UserDataModel()
    {
        UserData = Branono.StorageFactory.createPersistentData("UserData", true);
        UserData.Load();
    }
}
