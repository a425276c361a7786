-- Main script, run by LuaClient once the state is bound: require finds scripts beside this one.
local folder = debug.getinfo(1, "S").source:match("^@(.*[/\\])") or ""
package.path = folder .. "?.lua;" .. package.path

require("Language")
