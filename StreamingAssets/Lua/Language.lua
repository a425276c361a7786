-- Language table: strings by config name and key, read from C# through Language.ReadFromLua.
Language = {
    Config = {
        [""] = {
            ["C#_Monday"] = "星期一",
            ["C#_Tuesday"] = "星期二",
            ["C#_Wednesday"] = "星期三",
            ["C#_Thursday"] = "星期四",
            ["C#_Friday"] = "星期五",
            ["C#_Saturday"] = "星期六",
            ["C#_Sunday"] = "星期日",
        },
    },
}

function Language.ReadFromLua(configName, key)
    local config = Language.Config[configName]
    return config and config[key]
end

return Language
