<?xml version="1.0" encoding="utf-8"?>
<ConfigProfile>
<vt:foreach from="$envs" item="env">  <Environment name="{$:env.ConfigEnv htmlencode="true"}">
<vt:foreach from="$env.ProfileKeyValue" item="kv">    <add key="{$:kv.Key htmlencode="true"}" value="{$:kv.Value htmlencode="true"}" />
</vt:foreach>  </Environment>
</vt:foreach></ConfigProfile>
