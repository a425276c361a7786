namespace NoUGUICanvas { }
