// Opens the init params editor page, which hosts the editor xap, for the box named targetId.
function open_modal_sl_editor_initparams(targetId, title, editorPageUrl, xapUrl) {
    return window.open(editorPageUrl + '#' + [targetId, title, xapUrl].map(encodeURIComponent).join('|'),
        '_blank', 'width=640,height=480,resizable=yes');
}
