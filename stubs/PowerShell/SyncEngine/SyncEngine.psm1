# Stand-in for the sync engine's PowerShell module, part of a host program that cannot run here: one
# function for each of the six sync-engine commands the user-data handler allows, each returning
# records from SyncEngine.data.json beside this file. Put the folder above this one on PSModulePath.

$data = Get-Content -Raw -Path (Join-Path $PSScriptRoot 'SyncEngine.data.json') | ConvertFrom-Json

function Get-ADSyncConnector {
    [CmdletBinding()]
    param([string] $Name)
    $data.Connectors | Where-Object { -not $Name -or $_.Name -eq $Name }
}

function Search-ADSyncDirectoryObjects {
    [CmdletBinding()]
    param([Parameter(Mandatory = $true)] [string] $ConnectorName)
    $data.ConnectorSpaceObjects | Where-Object { $_.ConnectorName -eq $ConnectorName } | Select-Object -Property DistinguishedName, ObjectType
}

function Get-ADSyncCSObject {
    [CmdletBinding()]
    param([Parameter(Mandatory = $true)] [string] $ConnectorName, [Parameter(Mandatory = $true)] [string] $DistinguishedName)
    $data.ConnectorSpaceObjects | Where-Object { $_.ConnectorName -eq $ConnectorName -and $_.DistinguishedName -eq $DistinguishedName } | Select-Object -Property * -ExcludeProperty Log
}

function Get-ADSyncCSObjectLog {
    [CmdletBinding()]
    param([Parameter(Mandatory = $true)] [string] $Identifier)
    $data.ConnectorSpaceObjects | Where-Object { $_.Identifier -eq $Identifier } | ForEach-Object { $_.Log }
}

function Get-ADSyncMVObject {
    [CmdletBinding()]
    param([Parameter(Mandatory = $true)] [string] $Identifier)
    $data.MetaverseObjects | Where-Object { $_.Identifier -eq $Identifier }
}

function Invoke-ADSyncDiagnostics {
    [CmdletBinding()]
    param()
    $data.Diagnostics
}
